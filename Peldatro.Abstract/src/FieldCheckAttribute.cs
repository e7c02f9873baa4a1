/*
 * Attribute that shows a value as a label with checkboxes; its own SortNumber sits beside the
 * inherited SortNo.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Abstract
{
    /// <summary>
    /// 将值展示为Label和checkbox类型
    /// </summary>
    public class FieldCheckAttribute : FieldBaseAttribute
    {
        //属性排序
        public int SortNumber { get; set; }
        public PropertyWindowGroup PropertyWindowGroup { get; set; }
        public string Label { get; set; }
        /// <summary>
        /// Options has no initializer, so it stays null unless set.
        /// </summary>
        public string[] Options { get; set; }
        //是否多选
        public bool IsMultiCheck { get; set; }
    }
}

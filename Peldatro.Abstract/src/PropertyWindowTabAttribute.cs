/*
 * Tab switch attribute with a label, a method to run on switching and the names of related groups
 * and properties.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Abstract
{
    //属性窗口切换
    public class PropertyWindowTabAttribute : FieldBaseAttribute
    {
        public string Label { get; set; }
        //点击切换编辑页后执行方法
        public string MethodName { get; set; }
        /// <summary>
        /// Hides the base IsUpdateInput: this one defaults to false and the base one to true, and a
        /// read through a FieldBaseAttribute reference sees the base value.
        /// </summary>
        public bool IsUpdateInput { get; set; }
        //相关属性组
        public string[] RelatedGroupNameAndProperties { get;set; }
    }
}

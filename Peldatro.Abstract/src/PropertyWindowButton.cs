/*
 * Serializable property window button with an icon, a method name, a label, a sort order, a group
 * and a layout flag.
 */
using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Abstract
{
    /// <summary>
    /// 用于描述属性窗口中的按钮
    /// </summary>
    [Serializable]
    public class PropertyWindowButton: IField
    {
        //属性分组
        public string GroupName { get; set; }
        public byte[] Icon { get; set; }
        /// <summary>
        /// Starts false here, whereas FieldButton's IsUpdateInput starts true.
        /// </summary>
        public bool IsUpdateInput { get; set; }
        public string MethodName { get; set; }
        public string Label { get; set; }
        //显示的顺序
        public int SortNo { get; set; }
        public int GroupSortNo { get; set; }
        //用于横向、纵向排版
        public bool HorizontalOrVertical { get; set; }
    }
}

/*
 * Abstract base for property window attributes, holding the group, sort order, callback method
 * names and display flags they share, and implementing IField through GroupName and GroupSortNo.
 * The method names are plain strings, so the compiler does not check them when a target method is
 * renamed. IsUpdateInput and Show both start true.
 */
using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Abstract
{
    public abstract class FieldBaseAttribute: Attribute, IField
    {
        public string GroupName { get; set; }
        public int GroupSortNo { get;  set; }
        public int SortNo { get; set; }
        //用于动态条件展示
        public string DynamicAttributeMethodName { get; set; }
        /// <summary>
        /// 当属性改变时，触发该方法
        /// </summary>
        public string OnChangedMethod { get; set; }
        /// <summary>
        /// 保存到历史输入
        /// </summary>
        public bool IsInputHistoryValue { get; set; }
        /// <summary>
        /// 更新图元数据
        /// </summary>
        public bool IsUpdateInput { get; set; } = true;
        /// <summary>
        /// 更新图元数据
        /// </summary>
        public bool IsUpdateInputFromMethod { get; set; }
        /// <summary>
        /// 该属性是否展示
        /// </summary>
        public bool Show { get; set; } = true;
    }
}

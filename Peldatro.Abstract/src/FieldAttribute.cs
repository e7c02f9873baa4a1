/*
 * Attribute describing one property window field: its label, selection mode, fixed or dynamic
 * options, default value, editing limits, format and group.
 */
using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Abstract
{
    public class FieldAttribute : FieldBaseAttribute
    {
        [Obsolete("IsMultiSelect is deprecated, please use FieldSelectType instead.")]
        public bool IsMultiSelect { get; set; }
        public FieldSelectType FieldSelectType { get; set; }
        public string Label { get; set; }
        /// <summary>
        /// Starts as an empty array rather than null, so readers can enumerate it without a null
        /// check.
        /// </summary>
        public object[] Options { get; set; } = new object[0];
        public object DefaultValue { get; set; }
        //获取动态选项数据方法名称
        public string GetOptionsName { get; set; }
        public bool AllowInput { get; set; } = false;
        public bool ReadOnly { get; set; } = false;
        //属性格式
        public FieldFormat Format { get; set; }
        /// <summary>
        /// Min and Max are strings, so parsing them is left to whatever reads the attribute.
        /// </summary>
        public string Min { get; set; }
        public string Max { get; set; }
        //用于分组
        public PropertyWindowGroup PropertyWindowGroup { get; set; }
    }
}

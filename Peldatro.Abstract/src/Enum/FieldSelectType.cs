/*
 * Selection modes; SingleSelect is 0, the default for FieldAttribute.FieldSelectType.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum FieldSelectType
    {
        [Named("单选")]
        SingleSelect,
        [Named("多选")]
        MultiSelect,
        [Named("树形选择")]
        TreeSelect
    }
}

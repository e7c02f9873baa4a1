/*
 * Field kinds, either a value or a button; Value is the default.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum FieldType
    {
        [Named("值类型")]
        Value,
        [Named("按钮类型")]
        Button
    }
}

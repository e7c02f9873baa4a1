/*
 * Marker attribute for enums, plus an extension that reports whether an enum value, or its whole
 * enum type, carries the marker.
 */
using System;
using System.Linq;

namespace Peldatro.Abstract
{
    /// <summary>
    /// 标记具有该特性的枚举值是否默认勾选
    /// </summary>
    public class CheckedAttribute: Attribute
    {
    }

    public static class CheckedAttributeExtension
    {
        public static bool IsChecked(this object obj)
        {
            if (obj != null && obj.GetType().IsEnum)
            {
                var enumType = obj.GetType();
                // A marker on the enum type itself makes every value of that type report true,
                // before any per-member lookup.
                if (enumType.CustomAttributes.Any(x=> x.AttributeType == typeof(CheckedAttribute)))
                {
                    return true;
                }
                // ToString gives a member name only for a named value; an undefined value such as
                // (OpenDirection)3 gives "3", GetField returns null, and the result is false.
                var fieldInfo = obj.GetType().GetField(obj.ToString());
                if (fieldInfo != null)
                {
                    var attrs = fieldInfo.GetCustomAttributes(typeof(CheckedAttribute), true);
                    if (attrs != null && attrs.Length > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}

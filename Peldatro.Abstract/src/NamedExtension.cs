/*
 * Extension methods that read the NamedAttribute on an enum value's field and return its Name or
 * ShortName. They return an empty string when the object is null, is not an enum, is an undefined
 * or combined value, or has no attribute.
 */
namespace Peldatro.Abstract
{
    public static class NamedExtension
    {
        public static string ToName(this object obj)
        {
            if (obj != null && obj.GetType().IsEnum)
            {
                // The field is looked up by the value's member name, so undefined or combined
                // values find no field.
                var fieldInfo = obj.GetType().GetField(obj.ToString());
                if (fieldInfo != null)
                {
                    var attrs = fieldInfo.GetCustomAttributes(typeof(NamedAttribute), true);
                    if (attrs != null && attrs.Length > 0)
                    {
                        // Only the first attribute counts, and a null Name left by an empty-name
                        // attribute also becomes an empty string.
                        return (attrs[0] as NamedAttribute)?.Name ?? string.Empty;
                    }
                }
            }
            return string.Empty;
        }
        public static string ToShortName(this object obj)
        {
            if (obj != null && obj.GetType().IsEnum)
            {
                var fieldInfo = obj.GetType().GetField(obj.ToString());
                if (fieldInfo != null)
                {
                    var attrs = fieldInfo.GetCustomAttributes(typeof(NamedAttribute), true);
                    if (attrs != null && attrs.Length > 0)
                    {
                        // For example, CladdingType.Ceiling gives "棚" and CladdingType.Floor gives
                        // "楼".
                        return (attrs[0] as NamedAttribute)?.ShortName ?? string.Empty;
                    }
                }
            }
            return string.Empty;
        }
    }
}

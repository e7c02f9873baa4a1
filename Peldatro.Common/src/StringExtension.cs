/*
 * Extension forms of string.IsNullOrEmpty and its negation, which may be called on a null string.
 */
namespace Peldatro
{
    public static class StringExtension
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotNullOrEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }
}

using System;

namespace Peldatro.Common
{
    public static class ExceptionExtension
    {
        /// <summary>
        /// The exception's type, message and stack, inner exceptions included; empty for null.
        /// </summary>
        public static string ToSafeString(this Exception exception) => exception?.ToString() ?? string.Empty;
    }
}

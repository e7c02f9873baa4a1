/*
 * Opening directions, each a distinct power of two; without [Flags], a combination such as
 * Leftward|Outward (17) has no field name, so ToName returns an empty string.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 开启方向
    /// </summary>
    public enum OpenDirection
    {
        [Named("左开")]
        Leftward = 1,
        [Named("右开")]
        Rightward = 2,
        [Named("上开")]
        Upward = 4,
        [Named("下开")]
        Bottomward = 8,
        [Named("外开")]
        Outward = 16,
        [Named("内开")]
        Inward = 32

    }
}

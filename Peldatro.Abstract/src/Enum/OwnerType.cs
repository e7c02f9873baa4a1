/*
 * Owner filter with All at 0, followed by personal and enterprise owners.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 所有者类型
    /// </summary>
    public enum OwnerType
    {
        [Named("所有")]
        All = 0,
        [Named("个人")]
        Personal = 1,
        [Named("企业")]
        Enterprise = 2,
    }
}

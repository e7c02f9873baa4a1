/*
 * Organization kinds 1 to 3: admin, enterprise and individual; the value 0 has no member.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 企业组织
    /// </summary>
    public enum OrganizationType
    {
        [Named("后台管理员")]
        Admin = 1,
        [Named("企业组织")]
        Enterprise = 2,
        [Named("个人组织")]
        Individual = 3,
    }
}

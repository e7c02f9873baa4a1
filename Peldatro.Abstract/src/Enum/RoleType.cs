using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 允许用户授权的角色类型
    /// </summary>
    public enum RoleType
    {
        /// <summary>
        /// 所有类型角色
        /// </summary>
        [Named("所有角色")]
        All = 0,
        /// <summary>
        /// 个人楼栋管理员
        /// </summary>
        [Named("个人楼栋角色")]
        PersonalBuilding = 1,
        /// <summary>
        /// 个人项目管理员
        /// </summary>
        [Named("个人项目角色")]
        PersonalProject = 2,
        /// <summary>
        /// 项目管理员或楼栋管理员
        /// </summary>
        [Named("项目角色")]
        ProjectRole = 3
    }
}

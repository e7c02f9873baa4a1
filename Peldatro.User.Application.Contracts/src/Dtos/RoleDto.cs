/*
 * Role contracts: creation input, output row, paged search filter, permission assignment, and a
 * tree with checked ids. Updates reuse the creation fields, so the role id travels as a separate
 * argument to IRoleAppService.UpdateRole.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;
using System;
using System.Collections.Generic;

namespace Peldatro.User.Application.Contracts.Dtos
{
    public class RoleCreationDto:IInputDto
    {
        /// <summary>
        /// 角色名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 角色类型
        /// </summary>
        public RoleType RoleType { get; set; }

        /// <summary>
        /// 角色描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 启用状态
        /// </summary>
        public bool State { get; set; }
    }

    /// <summary>
    /// RoleTypeName has no setter and is recomputed from RoleType through ToName on every read, so
    /// set RoleType to change it.
    /// </summary>
    [Serializable]
    public class RoleDto: OutputDto
    {
        /// <summary>
        /// 角色名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 角色类型
        /// </summary>
        public RoleType RoleType { get; set; }
        /// <summary>
        /// 角色类型名称
        /// </summary>
        public string RoleTypeName => RoleType.ToName();

        /// <summary>
        /// 启用状态
        /// </summary>
        public bool State { get; set; }

        /// <summary>
        /// 角色描述
        /// </summary>
        public string Description { get; set; }

        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// RoleType is a non-nullable enum, so a search always carries one; a request that leaves it
    /// unset holds the enum's default value.
    /// </summary>
    public class RolePagedSearchDto : SearchPagedDto
    {
        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// 角色类型
        /// </summary>
        public RoleType RoleType { get; set; }
    }

    /// <summary>
    /// Input to IRoleAppService.SetPermissons; Permissions is a single string for the role and
    /// category, not a list.
    /// </summary>
    public class RoleSetPermissonsDto : IDto
    {
        public long RoleId { get; set; }

        public string CategoryCode { get; set; }

        public string Permissions { get; set; }
    }

    /// <summary>
    /// Same shape as MenuTreeDto: tree nodes keyed by long ids, plus the ids marked as checked.
    /// </summary>
    [Serializable]
    public class RoleTreeDto : IDto
    {
        /// <summary>
        /// 节点数据
        /// </summary>
        public IEnumerable<Node<long>> TreeData { get; set; }

        /// <summary>
        /// 已选择节点
        /// </summary>
        public IEnumerable<long> CheckedIds { get; set; }


    }

    public class RoleUpdationDto : RoleCreationDto
    {

    }
}

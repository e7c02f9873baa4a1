/*
 * Role management: paged listing, create, update, enable, disable and delete, and setting and
 * reading a role's permissions.
 */
using System.Collections.Generic;
using Peldatro.Shared.Application.Contracts.Attributes;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.Interfaces;
using Peldatro.Shared.Application.Contracts.ResultModels;
using Peldatro.User.Application.Contracts.Dtos;

namespace Peldatro.User.Application.Contracts.Services
{
    public interface IRoleAppService: IAppService
    {
        PageModelDto<RoleDto> GetRolePaged(RolePagedSearchDto search);

        /// <summary>
        /// Only update, delete and permission setting carry OperateLog; creation, enabling and
        /// disabling do not.
        /// </summary>
        AppSrvResult<long> CreateRole(RoleCreationDto input, long createBy);

        /// <summary>
        /// The role id is a separate argument because RoleUpdationDto adds no fields to
        /// RoleCreationDto.
        /// </summary>
        [OperateLog(LogName = "修改角色")]
        AppSrvResult UpdateRole(long id, RoleUpdationDto input, long modifyBy);

        /// <summary>
        /// Enable and disable take no input DTO, only the role id and the modifyBy id.
        /// </summary>
        AppSrvResult EnableRole(long id, long modifyBy);

        AppSrvResult DisableRole(long id, long modifyBy);

        [OperateLog(LogName = "删除角色")]
        AppSrvResult DeleteRole(long id);

        /// <summary>
        /// 设置角色权限
        /// </summary>
        [OperateLog(LogName = "设置角色权限")]
        AppSrvResult SetPermissons(RoleSetPermissonsDto input,long modifyBy);

        /// <summary>
        /// 根据角色id 获取权限
        /// </summary>
        AppSrvResult<List<PermissonDto>> GetRolePermissons(long roleId);

    }
}

/*
 * User management: paged user and project listings, project roles, account creation, update,
 * enable and disable, password change, and adding, changing and removing a user's projects. Every
 * write except DeleteProjectRole carries an OperateLog name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Peldatro.Shared.Application.Contracts.Attributes;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.Interfaces;
using Peldatro.Shared.Application.Contracts.ResultModels;
using Peldatro.User.Application.Contracts.Dtos;

namespace Peldatro.User.Application.Contracts.Services
{
    public interface IUserAppService : IAppService
    {
        PageModelDto<UserDto> GetUserPaged(UserSearchPagedDto search);

        /// <summary>
        /// Both project listings take the host id separately from the shared ProjectSearchPagedDto
        /// filter.
        /// </summary>
        PageModelDto<UserProjectDto> GetMyProjectPaged(long hostId, ProjectSearchPagedDto search);

        PageModelDto<InvolvedProjectRoleDto> GetMyInvolvedPaged(long hostId, ProjectSearchPagedDto search);

        List<ProjectRoleDto> ProjectRoleGetList(long projectId);

        /// <summary>
        /// The only asynchronous member here; creatorId comes before the input, as addBy does in
        /// AddProjectRole.
        /// </summary>
        [OperateLog(LogName = "新增用户")]
        Task<AppSrvResult<long>> CreateUserAsync(long creatorId, UserCreationDto input);

        [OperateLog(LogName = "修改用户")]
        AppSrvResult UpdateUser(long id, UserUpdationDto input, long userId);

        [OperateLog(LogName = "禁用账号")]
        AppSrvResult DisableAccount(long id);

        [OperateLog(LogName = "启用账号")]
        AppSrvResult EnableAccount(long id);

        [OperateLog(LogName = "修改密码")]
        AppSrvResult UpdatePassword(long id, string password);

        /// <summary>
        /// Adding, updating and deleting a user project all take a whole UserProjectDto, which
        /// carries its own Id, UserId and ProjectId.
        /// </summary>
        [OperateLog(LogName = "添加用户项目")]
        AppSrvResult AddUserProject(UserProjectDto input);

        [OperateLog(LogName = "修改用户项目")]
        AppSrvResult UpdateUserProject(UserProjectDto input);

        [OperateLog(LogName = "删除用户项目")]
        AppSrvResult DeleteUserProject(UserProjectDto input);

        [OperateLog(LogName = "添加项目角色")]
        AppSrvResult<long> AddProjectRole(long addBy, string addName, ProjectRoleDto input);

        AppSrvResult DeleteProjectRole(long projectRoleId);
    }
}

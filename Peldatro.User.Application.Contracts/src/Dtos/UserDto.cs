/*
 * User contracts: the audited output row, login and token results, paged search, role and status
 * changes, and create and update inputs. Create and update share Email, Name and Phone through an
 * abstract base, and only creation adds UserName and Password. Updates through UserUpdationDto
 * therefore cannot change either of them, and passwords go through IUserAppService.UpdatePassword
 * instead.
 */
using System;
using System.Collections.Generic;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Abstract.Enum;
using Peldatro.Abstract;

namespace Peldatro.User.Application.Contracts.Dtos
{
    /// <summary>
    /// OrganizationTypeName and StatusName are read-only and are recomputed from their enum through
    /// ToName on each read.
    /// </summary>
    [Serializable]
    public class UserDto : OutputBaseAuditDto
    {
        public string UserName { get; set; }

        public string Name { get; set; }

        public OrganizationType OrganizationType { get; set; }

        public string OrganizationTypeName => OrganizationType.ToName();

        public string OrganizationName { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// New instances default to Normal when Status is not supplied.
        /// </summary>
        public UserStatus Status { get; set; } = UserStatus.Normal;

        public string StatusName => Status.ToName();
    }

    /// <summary>
    /// Roles and Permissions start as empty lists and have private setters, so code outside this
    /// class fills them with Add and cannot swap in another list.
    /// </summary>
    public class UserInfoDto : IDto
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 角色列表
        /// </summary>
        public List<string> Roles { get; private set; } = new List<string>();

        /// <summary>
        /// 个人信息
        /// </summary>
        public UserProfileDto Profile { get; set; }

        public string LoginType { get; set; }

        /// <summary>
        /// 权限列表
        /// </summary>
        public List<string> Permissions { get; private set; } = new List<string>();
    }

    /// <summary>
    /// Input to IAccountAppService.LoginAsync, which takes the category code as a separate
    /// argument.
    /// </summary>
    public class UserLoginDto
    {
        public string Account { get; set; }

        public string Password { get; set; }

        public string Version { get; set; }
    }

    /// <summary>
    /// ProjectRoles has no initializer, so it is null until set.
    /// </summary>
    public class UserProjectDto
    {
        public long Id { get; set; }

        public long UserId { get; set; }

        public long ProjectId { get; set; }

        public string ProjectName { get; set; }

        public Abstract.Enum.ProjectType ProjectType { get; set; }

        public string ProjectTypeName => ProjectType.ToName();

        public string ProjectImgUrl { get; set; }

        public string CreatorName { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime? ModifyTime { get; set; }

        public List<ProjectRoleDto> ProjectRoles { get; set; }
    }

    public class UserSearchPagedDto : SearchPagedDto
    {
        /// <summary>
        /// 用户姓名
        /// </summary>
        public string Name { get; set; }

        public string UserName { get; set; }
    }

    /// <summary>
    /// RoleIds has no initializer, so it is null unless the request supplies it.
    /// </summary>
    public class UserSetRoleDto : IInputDto
    {
        /// <summary>
        /// 角色 id数组
        /// </summary>
        public long[] RoleIds { get; set; }
    }

    public class UserTokenInfoDto : IDto
    {
        public string Token { get; set; }

        public string RefreshToken { get; set; }
    }

    /// <summary>
    /// Applies one Status to every id in UserIds; Status here is a plain int, unlike the UserStatus
    /// enum on UserDto.
    /// </summary>
    public class UserChangeStatusDto : IDto
    {
        public long[] UserIds { get; set; }

        public int Status { get; set; }
    }

    /// <summary>
    /// Abstract, so only UserCreationDto or UserUpdationDto can be instantiated.
    /// </summary>
    public abstract class UserCreationAndUpdationDto : IInputDto
    {
        public string Email { get; set; }

        public string Name { get; set; }

        public string Phone { get; set; }
    }

    public class UserCreationDto : UserCreationAndUpdationDto
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }

    public class UserUpdationDto : UserCreationAndUpdationDto
    {

    }
}

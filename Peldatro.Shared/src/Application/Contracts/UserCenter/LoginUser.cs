/*
 * Holds a signed-in user's identity, owned projects and role permissions, and answers access
 * questions from them. Owned projects in UserProject grant everything in their project, while each
 * UserPermission grants one module code for a project, building and role; PermissionGet,
 * ProjectGetList and PermissionBuildingIdGetList combine the two, and SetCurrentWorking uses them
 * to accept a working project. RandomKey is drawn when the user is built and redrawn by
 * NewRandomKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract.Enum;

namespace Peldatro.Shared.Application.Contracts.UserCenter;

[Serializable]
public class LoginUser : Dtos.IDto
{
    /// <summary>
    /// Shared by every instance; Next(1000000, 2000000000) yields 1,000,000 through 1,999,999,999.
    /// </summary>
    private static readonly Random _random = new();

    public List<UserPermission> UserPermissions { get; set; }

    public List<ProjectInfo> UserProject { get; set; }

    public long UserId { get; set; }

    public string UserName { get; set; }

    public OrganizationType OrganizationType { get; set; }

    public DateTime LoginTime { get; set; }

    public string Name { get; set; }

    public UserStatus Status { get; set; }

    /// <summary>
    /// 即将过期的token对应的客户端编号
    /// </summary>
    public string ClientCode { get; set; }

    /// <summary>
    /// 当前正在操作的项目和楼栋
    /// </summary>
    public CurrentWorking CurrentWorking { get; set; }

    /// <summary>
    /// <para>在单点登录下，token长度不变，为了让两次登录获取的token不一样，外加一个随机值存入token。</para>
    /// <para>需要保证每次签发token重新创建随机值</para>
    /// </summary>
    public int RandomKey { get; private set; }

    public LoginUser()
    {
    }

    public LoginUser(long userId, string userName, string name, List<UserPermission> userPermissions,
        UserStatus status,
        string clientCode,
        OrganizationType organizationType)
    {
        UserId = userId;
        LoginTime = DateTime.Now;
        UserName = userName;
        Name = name;
        Status = status;
        this.UserPermissions = userPermissions;
        ClientCode = clientCode;
        OrganizationType = organizationType;
        // Starts empty, so owned projects must be added after construction.
        UserProject = new List<ProjectInfo>();
        RandomKey = _random.Next(1000000, 2000000000);
    }

    /// <summary>
    /// 获取模块权限
    /// </summary>
    /// <returns></returns>
    public HashSet<string> PermissionGet(string categoryCode, long projectId, long buildingId, long roleId)
    {
        HashSet<string> permissions = new HashSet<string>();
        //RHI模块下，只要在用户的主动创建的项目下就有所有权限
        if (categoryCode == "RHI" && UserProject.Any(m => m.ProjectId == projectId))
        {
            // In RHI, owning the project returns just this single marker and ignores role
            // permissions.
            permissions.Add("AllPermission");
        }
        else if (this.UserPermissions != null && this.UserPermissions.Any())
        {
            // A zero projectId or roleId, or a buildingId of -1, matches any value; e.g. ("X", 5,
            // -1, 0) collects the module codes of every X permission in project 5. Duplicates
            // merge, and no match gives an empty set.
            foreach (var userPermission in this.UserPermissions.Where(m =>
                         m.CategoryCode == categoryCode && (projectId == 0L || m.ProjectId == projectId) &&
                         (buildingId == -1L || m.BuildingId == buildingId) && (roleId == 0L || m.RoleId == roleId)))
            {
                permissions.Add(userPermission.ModuleCode);
            }
        }


        return permissions;
    }

    /// <summary>
    /// 获取项目权限信息
    /// 其中IsOwner可以为空，角色权限中的项目的IsOnwner默认为false
    /// </summary>
    /// <returns></returns>
    public List<ProjectInfo> ProjectGetList(bool? isOwner = null)
    {
        // A null isOwner returns both kinds, true only owned projects, false only projects reached
        // through permissions.
        Dictionary<long, ProjectInfo> projects = new Dictionary<long, ProjectInfo>();
        //自己的项目
        if (this.UserProject != null && (!isOwner.HasValue || isOwner.Value))
        
            foreach (var project in this.UserProject)
            {
                projects[project.ProjectId] = project;
            }
        
        //角色的项目
        if (this.UserPermissions != null && (!isOwner.HasValue || !isOwner.Value))
        
            foreach (var user in this.UserPermissions)
            {
                // Owned projects were added first, so they keep their own entries; several
                // permissions on one project give one entry taken from the first, with IsOwner
                // false and HostId as its UserId.
                if (!projects.ContainsKey(user.ProjectId))
                {
                    projects.Add(user.ProjectId, new ProjectInfo(user.ProjectId, user.ProjectName, false, user.HostId));
                }
            }
        

        return projects.Values.ToList();
    }

    /// <summary>
    /// 获取指定项目下的角色权限的楼栋号。
    /// 值为0表示指定项目下的所有楼栋。
    /// </summary>
    /// <param name="projectId"></param>
    /// <returns></returns>
    public List<long> PermissionBuildingIdGetList(long projectId)
    {
        //使用哈希集，查询时间复杂度O(1)
        HashSet<long> buildingIds = new();
        //该项目ID是用户本身拥有权限的项目
        if (UserProject.Any(m => m.ProjectId == projectId))
        {
            //0代表项目下的所有楼栋
            buildingIds.Add(0L);
        }
        else
        {
            //根据项目编号找到角色拥有的权限信息 循环拿对应的楼栋Id
            foreach (var permission in this.UserPermissions.Where(m => m.ProjectId == projectId))
            {
                // Stops at the first building 0, which means the whole project; ids met before it
                // stay, so buildings 3, 0, 7 give 3 and 0. No match gives an empty list.
                buildingIds.Add(permission.BuildingId);
                //0楼栋号代表项目下所有楼栋
                if (permission.BuildingId == 0L)
                {
                    break;
                }
            }
        }

        return buildingIds.ToList();
    }

    /// <summary>
    /// 设置 用户 正在工作的 项目和楼栋
    /// </summary>
    /// <param name="projectId"></param>
    /// <param name="buildingId"></param>
    public void SetCurrentWorking(long projectId, long buildingId)
    {
        // A project the user neither owns nor has permissions in leaves CurrentWorking unchanged;
        // the building id is not checked.
        if ((UserProject?.Any(m => m.ProjectId == projectId) ?? false) ||
            (UserPermissions?.Any(m => m.ProjectId == projectId) ?? false))
        {
            this.CurrentWorking = new CurrentWorking(projectId, buildingId);
        }
    }

    /// <summary>
    /// 重新生成 RandomKey
    /// </summary>
    public void NewRandomKey()
    {
        RandomKey = _random.Next(1000000, 2000000000);
    }
}

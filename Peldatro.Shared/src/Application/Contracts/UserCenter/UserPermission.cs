/*
 * Grants one module code to a user for a project, building, category and role; LoginUser filters
 * these to answer access and project questions.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.UserCenter;
[Serializable]
public class UserPermission
{
    /// <summary>
    /// The only constructor; every value but HostId is fixed by it.
    /// </summary>
    public UserPermission(long projectId, string projectName, long buildingId, string categoryCode, long roleId, string moduleCode,long hostId)
    {
        ProjectId = projectId;
        ProjectName = projectName;
        BuildingId = buildingId;
        CategoryCode = categoryCode;
        RoleId = roleId;
        ModuleCode = moduleCode;
        HostId = hostId;
    }

    //机构ID
    public long HostId { get; set; }
  //项目号
    public long ProjectId { get; }

    public string ProjectName { get; }

    public long BuildingId { get; }

    public string CategoryCode { get; }

    //角色号
    public long RoleId { get; }

    public string ModuleCode { get; }
}

/*
 * Describes one project a user can open, with IsOwner telling owned projects from those reached
 * through permissions.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.UserCenter;

[Serializable]
public class ProjectInfo
{
    public long UserId { get; set; }

    public long ProjectId { get; set; }


    /// <summary>
    /// 项目名称
    /// </summary>
    public string ProjectName { get; set; }

    /// <summary>
    /// 是否为用户自己创建的项目
    /// </summary>
    public bool IsOwner { get; set; }


    public ProjectInfo()
    {
    }

    /// <summary>
    /// Takes userId last; LoginUser.ProjectGetList passes a permission's HostId here.
    /// </summary>
    public ProjectInfo(long projectId, string projectName, bool isOwner, long userId)
    {
        ProjectId = projectId;
        ProjectName = projectName;
        IsOwner = isOwner;
        UserId = userId;
    }
}

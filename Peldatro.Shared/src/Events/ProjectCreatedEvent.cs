using Peldatro.Abstract.Enum;

namespace Peldatro.Shared.Events;

/// <summary>
/// Raised when a project is created. ProjectData is shared with the update and delete events, so
/// changing a field affects all three.
/// </summary>
public class ProjectCreatedEvent : EventEntity<ProjectData>
{
    public ProjectCreatedEvent()
    {
    }

    public ProjectCreatedEvent(long id, ProjectData eventData, string eventSource) : base(id, eventData, eventSource)
    {
    }
}

/// <summary>
/// Payload shared by the project created, updated and delete events.
/// </summary>
public class ProjectData
{
    /// <summary>
    /// 项目负责人用户Id
    /// </summary>
    public long UserId { get; set; }

    /// <summary>
    /// 项目id
    /// </summary>
    public long ProjectId { get; set; }

    /// <summary>
    /// 项目名称
    /// </summary>
    public string ProjectName { get; set; }

    /// <summary>
    /// 项目类型
    /// </summary>
    public ProjectType ProjectType { get; set; }

    /// <summary>
    /// 项目照片
    /// </summary>
    public string ProjectImgUrl { get; set; }

    /// <summary>
    /// 创建人id
    /// </summary>
    public long CreateBy { get; set; }

    /// <summary>
    /// 创建人
    /// </summary>
    public string CreatorName { get; set; }
}

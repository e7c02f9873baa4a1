/*
 * Event carrying ProjectData for a deleted project; its constructor forwards id, data and source
 * to EventEntity.
 */
namespace Peldatro.Shared.Events;

public class ProjectDeleteEvent : EventEntity<ProjectData>
{
    public ProjectDeleteEvent()
    {
    }

    public ProjectDeleteEvent(long id, ProjectData eventData, string eventSource) : base(id, eventData, eventSource)
    {
    }
}

/*
 * Event carrying ProjectData for an updated project; its constructor forwards id, data and source
 * to EventEntity.
 */
namespace Peldatro.Shared.Events;

public class ProjectUpdatedEvent : EventEntity<ProjectData>
{
    public ProjectUpdatedEvent()
    {
    }

    public ProjectUpdatedEvent(long id, ProjectData eventData, string eventSource) : base(id, eventData, eventSource)
    {
    }
}

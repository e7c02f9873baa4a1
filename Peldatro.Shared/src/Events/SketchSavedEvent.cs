/*
 * Event carrying saved sketches as id, JSON and project id, plus related sketch ids.
 */
using System.Collections.Generic;

namespace Peldatro.Shared.Events;

/// <summary>
/// 草图保存事件
/// </summary>
public class SketchSavedEvent : EventEntity<SketchSavedEvent.EventData>
{
    public SketchSavedEvent()
    {
    }

    public SketchSavedEvent(long id, EventData eventData, string eventSource) : base(id, eventData, eventSource)
    {
    }

    public class EventData
    {
        /// <summary>
        /// A List here, while SketchDeleteEvent.EventData exposes its sketches as IEnumerable.
        /// </summary>
        public List<SketchBase> Sketches { get; set; }

        public List<long> RelativeSketchIds { get; set; }
    }

    public class SketchBase
    {
        public SketchBase()
        {
        }

        /// <summary>
        /// Fills all three properties at once; the parameterless constructor leaves them at their
        /// defaults.
        /// </summary>
        public SketchBase(long id, string json, long projectId)
        {
            Id = id;
            Json = json;
            ProjectId = projectId;
        }

        public long Id { get; set; }

        public string Json { get; set; }

        public long ProjectId { get; set; }
    }
}

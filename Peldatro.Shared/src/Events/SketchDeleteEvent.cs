/*
 * Event listing deleted sketches, each with its object type, building and project, plus related
 * sketch ids.
 */
using System.Collections.Generic;
using Peldatro.Abstract.Enum;

namespace Peldatro.Shared.Events;

public class SketchDeleteEvent : EventEntity<SketchDeleteEvent.EventData>
{
    public SketchDeleteEvent()
    {
    }

    public SketchDeleteEvent(long id, EventData eventData, string eventSource) : base(id, eventData, eventSource)
    {
    }

    public class EventData
    {
        public IEnumerable<SketchBase> Sketches { get; set; }

        public List<long> RelativeSketchIds { get; set; }
    }

    /// <summary>
    /// Separate from SketchSavedEvent.SketchBase, which holds id, JSON and project instead; the
    /// nesting keeps the two names apart.
    /// </summary>
    public class SketchBase
    {
        public long SketchId { get; set; }

        public PeldatroObjectType ObjectType { get; set; }

        public long BuildingId { get; set; }

        public long ProjectId { get; set; }
    }
}

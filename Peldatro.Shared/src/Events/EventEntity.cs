namespace Peldatro.Shared.Events;

/// <summary>
/// Base of the integration events: an id, the payload and the name of the source that raised it.
/// </summary>
public class EventEntity<T>
{
    public EventEntity()
    {
    }

    public EventEntity(long id, T eventData, string eventSource)
    {
        Id = id;
        EventData = eventData;
        EventSource = eventSource;
    }

    public long Id { get; set; }

    public T EventData { get; set; }

    public string EventSource { get; set; }
}

/*
 * Event carrying RoomData for a room whose type changed; it declares only a parameterless
 * constructor.
 */
namespace Peldatro.Shared.Events;

public class RoomTypeChangeEvent : EventEntity<RoomData>
{
    public RoomTypeChangeEvent()
    {
    }
}

public class RoomData
{
    public long Id { get; set; }

    public long RoomTypeId { get; set; }

    public long RoomMeasuresTableId { get; set; }

    public string RoomTypeName { get; set; }
}

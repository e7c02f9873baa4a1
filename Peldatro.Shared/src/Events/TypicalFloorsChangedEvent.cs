using System.Collections.Generic;

namespace Peldatro.Shared.Events;

public class TypicalFloorsChangedEvent : EventEntity<TypicalFloorsData>
{
    public TypicalFloorsChangedEvent()
    {
    }

    public TypicalFloorsChangedEvent(long id, TypicalFloorsData typicalFloorsData, string eventSource) : base(id,
        typicalFloorsData, eventSource)
    {
    }
}

/// <summary>
/// FloorsNum is the building's total typical-floor count. It does not depend on how many entries
/// ChangedTypicalFloors holds.
/// </summary>
public class TypicalFloorsData
{
    /// <summary>
    /// 项目ID
    /// </summary>
    public long ProjectId { get; set; }

    /// <summary>
    /// 楼栋ID
    /// </summary>
    public long BuildingId { get; set; }

    /// <summary>
    /// 标准层总数
    /// </summary>
    public int FloorsNum { get; set; }

    public List<ChangedTypicalFloor> ChangedTypicalFloors { get; set; }
}

/// <summary>
/// Each entry carries both the Origin values and the new name, elevation and height. Consumers can
/// compare old and new without looking up the floor again.
/// </summary>
public class ChangedTypicalFloor
{
    public long TypicalFloorId { get; set; }

    /// <summary>
    /// 原有的标准层名称
    /// </summary>
    public string OriginTypicalFloorName { get; set; }

    /// <summary>
    /// 原有的标准层提高
    /// </summary>
    public int OriginElevation { get; set; }

    /// <summary>
    /// 原有的标准层高度
    /// </summary>
    public int OriginHeight { get; set; }

    /// <summary>
    /// 标准层名称
    /// </summary>
    public string TypicalFloorName { get; set; }

    /// <summary>
    /// 标准层标高
    /// </summary>
    public int Elevation { get; set; }

    /// <summary>
    /// 标准层高度
    /// </summary>
    public int Height { get; set; }
}

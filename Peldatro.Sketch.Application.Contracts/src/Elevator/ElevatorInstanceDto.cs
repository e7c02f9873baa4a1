/*
 * Holds the input and output DTOs for an elevator instance, the object whose id
 * ElevatorFloorInputDTO stores as ElevatorInstanceId. Both carry the prototype id and serial
 * number, the name, rated speed, working and overrun heights, MachineRoom, the barrier-free and
 * fire-elevator flags, and StationIds.
 */
using System;
using System.Collections.Generic;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Elevator;

/// <summary>
/// 电梯实例输入dto
/// </summary>
[Serializable]
public class ElevatorInstanceInputDTO : SketchBaseInputDto
{
    public override PeldatroObjectType ObjectType => PeldatroObjectType.ElevatorInstance;

    public override string DisplayName => "电梯实例";

    public override Discipline Discipline => Discipline.Electromechanics;

    public long ElevatorPrototypeId { get; set; }

    public string PrototypeSerialNumber { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// 额定梯速
    /// </summary>
    public double RatedSpeed { get; set; }

    /// <summary>
    /// 工作高度
    /// </summary>
    public int WorkingHeight { get; set; }
    /// <summary>
    /// 冲顶高度
    /// </summary>
    public int TopStationHeight { get; set; }

    public long MachineRoom { get; set; }

    /// <summary>
    /// Both flags default to true, matching the landing DTO's defaults of "是" for HaveBarrierFree
    /// and HaveEmergencyElevator.
    /// </summary>
    public bool IsBarrierFree { get; set; } = true;

    public bool IsEmergency { get; set; } = true;

    public List<long> StationIds { get; set; }

    public ElevatorInstanceInputDTO()
    {

    }
}

/// <summary>
/// 电梯实例输出dto
/// </summary>
public class ElevatorInstanceOutputDTO : SketchBaseOutputDto
{
    public long ElevatorPrototypeId { get; set; }

    public string PrototypeSerialNumber { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// 额定梯速
    /// </summary>
    public double RatedSpeed { get; set; }

    /// <summary>
    /// 工作高度
    /// </summary>
    public int WorkingHeight { get; set; }
    /// <summary>
    /// 冲顶高度
    /// </summary>
    public int TopStationHeight { get; set; }

    public long MachineRoom { get; set; }

    public bool IsBarrierFree { get; set; } = true;

    public bool IsEmergency { get; set; } = true;

    public List<long> StationIds { get; set; }

    /// <summary>
    /// Rebuilds the input DTO by mapping alone; unlike the landing output DTO, it makes no server
    /// request.
    /// </summary>
    public override IShapeInput GetShapeInput()
    {
        return this.MapTo<ElevatorInstanceInputDTO>();
    }
}

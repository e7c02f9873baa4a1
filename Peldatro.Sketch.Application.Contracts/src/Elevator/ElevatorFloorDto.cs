/*
 * Builds the input and output DTOs for an elevator landing. The input DTO holds a list of
 * prototypes and a selected prototype id. ChoosePrototype looks that id up in the list, and every
 * read-only value (machine room, load, shaft, pit, overrun, door and car sizes) is derived from
 * it; each falls back to null or 0 when nothing matches. The Field attributes name methods of the
 * class by string: GetPrototypes supplies the option names, PrototypeChanged turns a picked name
 * into an id, and PrototypeChangeForbidden locks the prototype field once Id is no longer 0. The
 * output DTO's GetShapeInput maps itself back to an input DTO, reloads the building's prototypes
 * and restores the prototype name from the stored id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Project.Application.Contracts.Dtos.Project.ElectroEquipment;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Newtonsoft.Json;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Elevator;

/// <summary>
/// 电梯层站输入dto
/// </summary>
[Serializable]
public class ElevatorFloorInputDTO : SketchBaseInputDto
{
    /// <summary>
    /// 原型名称
    /// </summary>
    [Field(Label = "所属电梯原型", AllowInput = true, ReadOnly = false, GroupName = "基本", SortNo = 1, GroupSortNo = 1, GetOptionsName = "GetPrototypes", OnChangedMethod ="PrototypeChanged", DynamicAttributeMethodName ="PrototypeChangeForbidden")]
    public string ElevatorPrototypeName { get; set; } = "";

    /// <summary>
    /// 电梯实例名称
    /// </summary>
    [Field(Label = "所属电梯实例", AllowInput = true, OnChangedMethod = "OnInstanceChanged", GroupName = "基本", SortNo = 2, GroupSortNo = 2, ReadOnly = false)]
    public string ElevatorInstanceName { get; set; }

    /// <summary>
    /// 停靠标高
    /// </summary>
    [Field(Label = "停站标高", AllowInput = true, ReadOnly = false, IsUpdateInput = true, GroupName = "层站控制", SortNo = 1, GroupSortNo = 2, OnChangedMethod = "StopHeightChanged")]
    public int StopHeight { get; set; } = 0;

    /// <summary>
    /// 开门位置
    /// </summary>
    [FieldCheck(Label = "开门位置", IsMultiCheck = true, IsUpdateInput = true, GroupName = "层站控制", SortNo = 2, GroupSortNo = 2, Options = new[] { "前侧" }, OnChangedMethod = "OpenDirectionChanged")]
    public string[] OpenDirection { get; set; } = { "前侧" };

    /// <summary>
    /// 是否有机房
    /// </summary>
    [Field(Label = "是否有机房", AllowInput = false, ReadOnly = true, GroupName = "一般参数", SortNo = 1, GroupSortNo = 3)]
    public string HaveMachineRoom => ChoosePrototype != null ? (ChoosePrototype.IsWithMachineRoom ? "是" : "否") : null;

    /// <summary>
    /// 是否消防梯
    /// </summary>
    [Field(Label = "是否消防梯", AllowInput = true, ReadOnly = false, GroupName = "一般参数", SortNo = 2, GroupSortNo = 3, Options = new object[] { "是","否" })]
    public string HaveEmergencyElevator { get; set; } = "是";

    /// <summary>
    /// 是否无障碍
    /// </summary>
    [Field(Label = "是否无障碍", AllowInput = true, ReadOnly = false, GroupName = "一般参数", SortNo = 3, GroupSortNo = 3, Options = new object[] { "是", "否" })]
    public string HaveBarrierFree { get; set; } = "是";

    /// <summary>
    /// 额定荷载
    /// </summary>
    [Field(Label = "额定载重", AllowInput = false, ReadOnly = true, GroupName = "一般参数", SortNo = 4, GroupSortNo = 3)]
    public string RatedLoad => ChoosePrototype != null ? ChoosePrototype.RatedLoad + "kg" : null;

    /// <summary>
    /// 额定梯速
    /// </summary>

    [Field(Label = "额定梯速", AllowInput = true, ReadOnly = false, GroupName = "一般参数", SortNo = 5, GroupSortNo = 3)]
    public double RatedSpeed { get; set; } = 2.5;

    /// <summary>
    /// 井道宽度
    /// </summary>
    [Field(Label = "井道宽度", AllowInput = false, ReadOnly = true, GroupName = "一般参数", SortNo = 6, GroupSortNo = 3)]
    public int ShaftWidth => ChoosePrototype?.ShaftWidth ?? 0;

    /// <summary>
    /// 井道进深
    /// </summary>
    [Field(Label = "井道进深", AllowInput = false, ReadOnly = true, GroupName = "一般参数", SortNo = 7, GroupSortNo = 3)]
    public int ShaftDepth => ChoosePrototype?.ShaftDepth ?? 0;

    /// <summary>
    /// 基坑深度
    /// </summary>
    [Field(Label = "基坑深度", AllowInput = false, ReadOnly = true, GroupName = "一般参数", SortNo = 8, GroupSortNo = 3)]
    public int ExcavationDepth => ChoosePrototype?.ExcavationDeep ?? 0;

    /// <summary>
    /// 冲顶高度
    /// </summary>
    [Field(Label = "冲顶高度", AllowInput = false, ReadOnly = true, GroupName = "一般参数", SortNo = 9, GroupSortNo = 3)]
    public int TopStationHeight => ChoosePrototype?.TopStationHeight ?? 0;

    public override PeldatroObjectType ObjectType => PeldatroObjectType.ElevatorFloor;

    public override string DisplayName => "电梯层站";

    public override Discipline Discipline => Discipline.Electromechanics;

    public List<Curve> DoorShapes { get; set; } = new List<Curve>();

    public List<Curve> MainBodyShapes { get; set; } = new List<Curve>();

    /// <summary>
    /// Placement plane of the landing; Copy flips its X axis when mirroring.
    /// </summary>
    public Plane Plane { get; set; }

    /// <summary>
    /// Set to true at the start of each GetPrototypes call and to false when the prototype request
    /// throws; GetShapeInput on the output DTO also sets it false on failure.
    /// </summary>
    public bool GetPrototypeSuccess { get; set; }

    /// <summary>
    /// Door, opening and car sizes come from the selected prototype; each reads 0 while
    /// ChoosePrototype is null.
    /// </summary>
    public int DoorWidth => ChoosePrototype?.DoorWidth ?? 0;
    public int DoorHeight => ChoosePrototype?.DoorHeight ?? 0;
    public int OpeningsWidth => ChoosePrototype?.DoorOpeningWidth ?? 0;
    public int OpeningHeight => ChoosePrototype?.DoorOpeningHeight ?? 0;
    public int CarWidth => ChoosePrototype?.CarWidth ?? 0;
    public int CarDepth => ChoosePrototype?.CarDepth ?? 0;

    /// <summary>
    /// Candidate prototypes, null until loaded; filled by GetPrototypes for new objects or by
    /// ElevatorFloorOutputDTO.GetShapeInput.
    /// </summary>
    public List<ElevatorPrototypeDto> Prototypes { get; set; }

    public long ElevatorInstanceId { get; set; }
    /// <summary>
    /// ElevatorPrototypeId is the key ChoosePrototype matches on; PrototypeChanged sets it from the
    /// chosen name.
    /// </summary>
    public long ElevatorPrototypeId { get; set; }

    /// <summary>
    /// Returns the first prototype whose Id equals ElevatorPrototypeId, or null when the list is
    /// null or no id matches. It is recomputed on every read, so changing the id or the list
    /// changes all derived fields at once.
    /// </summary>
    public ElevatorPrototypeDto ChoosePrototype
    {
        get
        {
            if (Prototypes != null)
            {
                return Prototypes.Where(x => x.Id == ElevatorPrototypeId).FirstOrDefault();
            }
            else
            {
                return null;
            }
        }
    }

    public ElevatorFloorInputDTO()
    {
    }

    /// <summary>
    /// For an existing object (Id not 0) no request is made, and the names of whatever list is
    /// already held are returned, or an empty array if none is held.
    /// </summary>
    public string[] GetPrototypes()
    {
        GetPrototypeSuccess = true;
        if (IsNew())
        {
            try
            {
                // Only the first page of 100, filtered by BuildingId, is requested.
                Prototypes = PeldatroClientCommunication.HttpGet<PageModelDto<ElevatorPrototypeDto>>($"/proj/equipments/elevatorprototypegetlist?PageIndex=1&PageSize=100&BuildingId={BuildingId}").Data.ToList();
            }
            catch (Exception e)
            {
                // On failure the previous Prototypes list is left as it was, yet an empty option
                // array is returned.
                GetPrototypeSuccess = false;
                return new string[0];
            }
        }

        if (Prototypes != null)
        {
            return Prototypes.Select(x => x.Name).ToArray();
        }
        else
        {
            return new string[0];
        }
    }

    /// <summary>
    /// Matches the name exactly and case-sensitively; an unknown name leaves ElevatorPrototypeId,
    /// and with it ChoosePrototype, unchanged.
    /// </summary>
    public void PrototypeChanged()
    {
        var s = Prototypes.Where(x => x.Name.Equals(ElevatorPrototypeName)).FirstOrDefault();
        if (s != null)
        {
            this.ElevatorPrototypeId = s.Id;
        }
    }

    /// <summary>
    /// Reads the FieldAttribute of ElevatorPrototypeName by reflection and sets ReadOnly to false
    /// while Id is 0 and true otherwise.
    /// </summary>
    public FieldAttribute PrototypeChangeForbidden()
    {
        var descr = this.GetType().GetProperties().First(x => x.Name == "ElevatorPrototypeName");
        var attribute = descr.GetCustomAttribute<FieldAttribute>();
        if (IsNew())
        {
            attribute.ReadOnly = false;
        }
        else
        {
            attribute.ReadOnly = true;
        }

        return attribute;

    }

    public List<long> WallOpeningIds { get; set; } = new List<long>();

    /// <summary>
    /// Change handlers named in the Field attributes; all three have empty bodies.
    /// </summary>
    public void OnInstanceChanged()
    {
    }

    public void OpenDirectionChanged()
    {
    }

    public void StopHeightChanged()
    {
    }

    /// <summary>
    /// Copies through the base class. When mirroring, it replaces the copied plane with one that
    /// has the same origin and Y axis but a negated X axis.
    /// </summary>
    public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
    {
        var newFloor = base.Copy(xform, isMirror);
        if (isMirror)
        {
            if (newFloor is ElevatorFloorInputDTO model)
            {
                // The two-axis Plane constructor derives Z as the cross product of X and Y, so Z
                // reverses along with X.
                var p = new Plane(model.Plane);
                model.Plane = new Plane(p.Origin, -p.XAxis, p.YAxis);
            }
        }
        return newFloor;
    }

    public List<WallOpeningInputDTO> NewAndUpdateWallOpeningDTOs { get; set; } = new List<WallOpeningInputDTO>();

    public List<long> DeleteWallOpeningIds { get; set; } = new List<long>();

    /// <summary>
    /// An Id of 0 counts as new; GetPrototypes and PrototypeChangeForbidden both branch on it.
    /// </summary>
    private bool IsNew()
    {
        return Id == 0;
    }
}

/// <summary>
/// 电梯层站输出dto
/// </summary>
public class ElevatorFloorOutputDTO : SketchBaseOutputDto
{
    public string ElevatorInstanceName { get; set; }

    public string ElevatorPrototypeName { get; set; }

    public int StopHeight { get; set; }

    public string[] OpenDirection { get; set; }

    public string HaveMachineRoom { get; set; }

    public string HaveEmergencyElevator { get; set; }

    public string HaveBarrierFree { get; set; }

    public string RatedLoad { get; set; }

    public double RatedSpeed { get; set; }

    public List<Curve> DoorShapes { get; set; }

    public List<Curve> MainBodyShapes { get; set; }

    public Plane Plane { get; set; }

    public List<long> WallOpeningIds { get; set; }

    public long ElevatorInstanceId { get; set; }
    public long ElevatorPrototypeId { get; set; }


    /// <summary>
    /// Unlike GetPrototypes, the prototype request here runs whatever the Id is. On failure it
    /// writes to the console and leaves Prototypes as the mapping produced it.
    /// </summary>
    public override IShapeInput GetShapeInput()
    {
   
        var model = this.MapTo<ElevatorFloorInputDTO>();
        try
        {
            model.Prototypes = PeldatroClientCommunication.HttpGet<PageModelDto<ElevatorPrototypeDto>>($"/proj/equipments/elevatorprototypegetlist?PageIndex=1&PageSize=100&BuildingId={this.BuildingId}").Data.ToList();
        }
        catch (Exception e)
        {
            model.GetPrototypeSuccess = false;
            Console.WriteLine("请求原型失败");
        }

        // When no list is available, ElevatorPrototypeName keeps its mapped value. Otherwise it is
        // rebuilt from the id and becomes null if no prototype has that id.
        if (model.Prototypes != null)
        {
            model.ElevatorPrototypeName = model.Prototypes.Where(x => x.Id == model.ElevatorPrototypeId).FirstOrDefault()?.Name;
        }

        return model;
    }
}

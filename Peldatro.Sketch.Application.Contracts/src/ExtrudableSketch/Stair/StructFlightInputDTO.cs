using System;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Stair;

/// <summary>
/// Structural flight of a stair, tied to its stair through StairId.
/// </summary>
[Serializable]
public class StructFlightInputDTO : AccessorySlabBaseInputDTO
{
    public override PeldatroObjectType ObjectType => PeldatroObjectType.StructFlight;
    public override Discipline Discipline => Discipline.Architecture;
    public override string DisplayName => "楼梯梯段结构";

    /// <summary>
    /// Links this flight to its owning stair.
    /// </summary>
    public long StairId { get; set; }
    /// <summary>
    /// 开发软件接口的plane，不参与显示
    /// </summary>
    public Plane Plane { get; set; }
    /// <summary>
    /// 前端线到本框长度
    /// </summary>
    public int PreFlatLength { get; set; }
    /// <summary>
    /// 本框到后端线长度
    /// </summary>
    public int PostFlatLength { get; set; }
    /// <summary>
    /// 骨架线
    /// </summary>
    public Polyline SkeletonLine { get; set; }
    /// <summary>
    /// 宽度
    /// </summary>
    public int Width { get; set; }
    /// <summary>
    /// 受力面
    /// </summary>
    public Brep BearingSurface { get; set; }
    /// <summary>
    /// 厚度
    /// </summary>
    public int Thickness { get; set; }
    /// <summary>
    /// 类型: a-斜梁 b-折板
    /// </summary>
    public string StructureType { get; set; }
}

/*
 * Holds a stair instance as a sketch input with a fixed architecture object type and display
 * label, plus the ids of the stairs it draws on.
 */
using System.Collections.Generic;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Stair;

public class StairInstanceDTO : SketchBaseInputDto
{
    /// <summary>
    /// 被用到的楼梯Id [用于算量保存]
    /// </summary>
    public List<long> BelongStairIds { get; set; } = new List<long>();

    /// <summary>
    /// Declared as a field, unlike the properties around it.
    /// </summary>
    public string Name;

    public override PeldatroObjectType ObjectType => PeldatroObjectType.StairInstance;
    public override string DisplayName => "楼梯实例";
    public override Discipline Discipline => Discipline.Architecture;
}

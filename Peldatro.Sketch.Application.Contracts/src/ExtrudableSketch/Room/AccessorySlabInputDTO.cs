/*
 * Declares the accessory slab's input record: a fixed object type, display name and discipline,
 * plus a thickness stored in Height that defaults to 120 both in the initializer and in the
 * property-window Field attribute.
 */
using System;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Room;

/// <summary>
/// 构造板入参
/// </summary>
[Serializable]
public class AccessorySlabInputDTO : AccessorySlabBaseInputDTO, IAccessoryStructure, IStructure
{
    /// <summary>
    /// Accessory slab inputs, classed under the structure discipline.
    /// </summary>
    public override PeldatroObjectType ObjectType => PeldatroObjectType.AccessorySlab;
    public override string DisplayName => "构造板";
    public override Discipline Discipline => Discipline.Structure;
    /// <summary>
    /// Name has no initializer, so it stays null until something sets it.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 高度
    /// </summary>
    [Field(Label = "厚度", DefaultValue = "120", PropertyWindowGroup = default(PropertyWindowGroup), AllowInput = true, ReadOnly = false)]
    public override int Height { get; set; } = 120;
}

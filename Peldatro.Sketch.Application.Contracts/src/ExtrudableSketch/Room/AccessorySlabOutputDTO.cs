/*
 * Describes an accessory slab result that extrudes its contour downward by Height and converts
 * back to AccessorySlabInputDTO for editing.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Room;

/// <summary>
/// 构造板出参
/// </summary>
public class AccessorySlabOutputDTO : AccessorySlabBaseOutputDTO, IAccessoryStructure, IStructure
{
    /// <summary>
    /// The extrusion points down, so a Height of 120 gives (0, 0, -120).
    /// </summary>
    public override Vector3d ExtrusionVector => -Vector3d.ZAxis * Height;

    public string Name { get; set; }

    public override IShapeInput GetShapeInput()
    {
        return this.MapTo<AccessorySlabInputDTO>();
    }
}

/*
 * Holds a bay window result. Its extruded outline comes from TempContour, and it also carries the
 * slab outline, the widths and the ids of the linked top slab, bottom slab and beam.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Outputs;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

/// <summary>
/// 飘窗
/// </summary>
public class BayWindowOutputDTO : WindowBaseOutputDTO
{
    public int SlabWidth { get; set; }
    public int EndsExtension { get; set; }
    /// <summary>
    /// The extrusion uses TempContour, not SlabContour, so the solid drawn is whatever TempContour
    /// holds.
    /// </summary>
    public override Curve ExtrudableContour => TempContour;
    public Curve TempContour { get; set; }
    public Curve SlabContour { get; set; }

    public int FrameWidth { get; set; }
    /// <summary>
    /// 上侧板id
    /// </summary>
    public long TopSlabId { get; set; }
    /// <summary>
    /// 下侧板id
    /// </summary>
    public long BottomSlabId { get; set; }
    /// <summary>
    /// 梁id
    /// </summary>
    public long BeamId { get; set; }


    public override IShapeInput GetShapeInput()
    {
        return this.MapTo<BayWindowOutputDTO, BayWindowInputDTO>();
    }
}

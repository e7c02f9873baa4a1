/*
 * Holds a corner window result that spans two walls, with one width and one wall id per leg, and
 * maps back to CornerWindowInputDTO.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Outputs;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

/// <summary>
/// The extrusion is inherited: the Z axis times Height, plus 50 when BottomHeight is 0.
/// </summary>
public class CornerWindowOutputDTO : WindowBaseOutputDTO
{
    public int FirstWidth { get; set; }
    public int SecondWidth { get; set; }
    /// <summary>
    /// 相联第一道墙
    /// </summary>
    public long FirstWallId { get; set; }
    /// <summary>
    /// 相联第二道墙
    /// </summary>
    public long SecondWallId { get; set; }
    public override IShapeInput GetShapeInput()
    {
        return this.MapTo<CornerWindowOutputDTO, CornerWindowInputDTO>();
    }
}

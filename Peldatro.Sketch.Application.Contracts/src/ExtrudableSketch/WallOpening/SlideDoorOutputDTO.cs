/*
 * Sliding door result with a leaf count and an inside-wall flag, mapped back to SlideDoorInputDTO.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

public class SlideDoorOutputDTO : DoorBaseOutputDTO
{
    public int LeavesCount { get; set; }
    /// <summary>
    /// Defaults to true when not set.
    /// </summary>
    public bool IsInsideWall { get; set; } = true;

    public override IShapeInput GetShapeInput()
    {
        return this.MapTo<SlideDoorOutputDTO, SlideDoorInputDTO>();
    }
}

/*
 * Maps a single door result to SingleDoorInputDTO, then overwrites DoorType with its fixed
 * single-door label, so the mapped value never survives.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

public class SingleDoorOutputDTO : SideDoorOutputDTO
{
    public override IShapeInput GetShapeInput()
    {
        var result = this.MapTo<SingleDoorOutputDTO, SingleDoorInputDTO>();
        result.DoorType = "单开门";
        return result;
    }
}

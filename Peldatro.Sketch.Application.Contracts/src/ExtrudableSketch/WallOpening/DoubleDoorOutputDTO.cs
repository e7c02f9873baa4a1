/*
 * Maps a double door result to DoubleDoorInputDTO and stamps its fixed door type label.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

/// <summary>
/// 双开门
/// </summary>
public class DoubleDoorOutputDTO : SideDoorOutputDTO
{
    public override IShapeInput GetShapeInput()
    {
        var result = this.MapTo<DoubleDoorOutputDTO, DoubleDoorInputDTO>();
        // This is set after mapping, so the label replaces any mapped DoorType.
        result.DoorType = "双开门";
        return result;
    }
}

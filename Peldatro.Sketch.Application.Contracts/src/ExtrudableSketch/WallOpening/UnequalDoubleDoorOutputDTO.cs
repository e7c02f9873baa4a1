/*
 * Maps an unequal double door result to UnequalDoubleDoorInputDTO.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

/// <summary>
/// 不等宽双开门
/// </summary>
public class UnequalDoubleDoorOutputDTO : SideDoorOutputDTO
{
    public override IShapeInput GetShapeInput()
    {
        var result = this.MapTo<UnequalDoubleDoorOutputDTO, UnequalDoubleDoorInputDTO>();
        // This is assigned after mapping, so the fixed label wins over any mapped DoorType.
        result.DoorType = "子母门";
        return result;
    }
}

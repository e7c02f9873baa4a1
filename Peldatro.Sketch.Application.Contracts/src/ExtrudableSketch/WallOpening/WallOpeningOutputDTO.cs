/*
 * Plain opening result in the door family whose only behaviour is mapping back to
 * WallOpeningInputDTO.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

/// <summary>
/// 门(洞口)输出数据
/// </summary>
public class WallOpeningOutputDTO : DoorBaseOutputDTO
{
    public override IShapeInput GetShapeInput()
    {
        return this.MapTo<WallOpeningOutputDTO, WallOpeningInputDTO>();
    }
}

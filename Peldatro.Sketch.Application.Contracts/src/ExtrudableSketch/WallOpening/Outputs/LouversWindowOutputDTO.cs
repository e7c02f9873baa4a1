/*
 * Louvred window result that maps back to LouversWindowInputDTO when reopened, inheriting all
 * other window result data.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Outputs;

public class LouversWindowOutputDTO : WindowBaseOutputDTO
{
    public override IShapeInput GetShapeInput()
    {
        return this.MapTo<LouversWindowOutputDTO, LouversWindowInputDTO>();
    }
}

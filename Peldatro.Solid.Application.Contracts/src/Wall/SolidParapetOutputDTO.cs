/*
 * Output data for a parapet, a non-bearing wall output that offers no shape input.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.Wall
{
    public class SolidParapetOutputDTO : SolidNoBearingWallBaseOutputDTO
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

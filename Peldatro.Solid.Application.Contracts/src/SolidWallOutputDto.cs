/*
 * Output data for an ordinary non-bearing wall solid; it offers no shape input.
 */
using Peldatro.Abstract;
using Peldatro.Solid.Application.Contracts.Dtos.Wall;

namespace Peldatro.Solid.Application.Contracts.Dtos
{
    public class SolidWallOutputDto : SolidNoBearingWallBaseOutputDTO
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

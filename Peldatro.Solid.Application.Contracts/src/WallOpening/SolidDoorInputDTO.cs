/*
 * Door input placed on a single wall, adding nothing further.
 */
using Peldatro.Abstract.Enum;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.WallOpening
{
    public class SolidDoorInputDTO : SolidOneWallOpeningInputDTO
    {
    }
}

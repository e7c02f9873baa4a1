/*
 * Output data for a main-structure shear wall solid with no shape input.
 */
using Peldatro.Abstract;

namespace Peldatro.Solid.Application.Contracts.Dtos.Wall
{
    public class SolidShearWallOutputDTO : SolidBaseOutputDto, IMainStructure, IStructure
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

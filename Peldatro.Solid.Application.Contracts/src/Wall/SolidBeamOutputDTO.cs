/*
 * Output data for a main-structure beam solid; it returns null as its shape input.
 */
using Peldatro.Abstract;
using Peldatro.Solid.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.Wall
{
    public class SolidBeamOutputDTO : SolidBaseOutputDto, IMainStructure, IStructure
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

/*
 * Output data for a main-structure slab solid that offers no shape input.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.Slab
{
    public class SolidSlabOutputDTO : SolidBaseOutputDto, IMainStructure, IStructure
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

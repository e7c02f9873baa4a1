/*
 * Output data for an accessory-structure slab solid, tagged as accessory structure and structure,
 * with no shape input.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.AccessoryStructure
{
    public class SolidAccessorySlabOutputDTO : SolidBaseOutputDto, IAccessoryStructure, IStructure
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

/*
 * Output data for an accessory-structure column solid, tagged with the accessory and structure
 * interfaces.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.AccessoryStructure
{
    /// <summary>
    /// 副结构柱实体输出类
    /// </summary>
    public class SolidAccessoryColumnOutputDTO : SolidBaseOutputDto, IAccessoryStructure, IStructure
    {
        /// <summary>
        /// Returns null, so this solid offers no editable shape input.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

/*
 * Output data for an accessory-structure beam solid, tagged as accessory structure and structure;
 * it offers no shape input for editing.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.AccessoryStructure
{
    /// <summary>
    /// 副结构梁实体输出类
    /// </summary>
    public class SolidAccessoryBeamOutputDTO : SolidBaseOutputDto, IAccessoryStructure, IStructure
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

/*
 * Output data for a main-structure column solid; GetShapeInput returns null, so it offers no shape
 * input for editing.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.Column
{
    /// <summary>
    /// 结构柱实体输出类
    /// </summary>
    public class SolidColumnOutputDTO : SolidBaseOutputDto, IMainStructure, IStructure
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

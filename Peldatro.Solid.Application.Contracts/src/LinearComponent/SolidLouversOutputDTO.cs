/*
 * Output data for louver solids; GetShapeInput returns null, so it gives no shape input for
 * editing.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.LinearComponent
{
    /// <summary>
    /// 外遮阳百叶窗实体输出类
    /// </summary> 
    public class SolidLouversOutputDTO : SolidBaseOutputDto
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

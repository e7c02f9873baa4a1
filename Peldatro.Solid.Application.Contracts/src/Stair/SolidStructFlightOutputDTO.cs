/*
 * Output data for a structural stair flight solid; GetShapeInput returns null, so it has no
 * editable shape input.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Solid.Application.Contracts.Dtos.Stair
{
    /// <summary>
    /// 结构楼梯段实体输出类
    /// 结构楼梯段：结构的某层中相关联的实体组成一个梯段（单坡、直跑楼梯）     
    /// </summary>
    public class SolidStructFlightOutputDTO : SolidBaseOutputDto
    {
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

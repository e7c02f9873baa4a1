/*
 * Output for a square sofa that holds its length, width and seat count. GetShapeInput produces the
 * matching SquareSofaInputDto from these values through PeldatroAutoMapper, so the item can be
 * edited again as input.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output
{
    public class SquareSofaOutputDto: FurnitureBaseOutputDto
    {
        /// <summary>
        /// 长度
        /// </summary>
        public int Length { get; set; }
        
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 几人座
        /// </summary>
        public int SeatsCount { get; set; }


        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<SquareSofaOutputDto,SquareSofaInputDto>(this);
        }
    }
}

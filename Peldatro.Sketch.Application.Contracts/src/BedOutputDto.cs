/*
 * Output form of a bed that holds its length and width. Its GetShapeInput turns it back into a
 * BedInputDto through PeldatroAutoMapper.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class BedOutputDto : FurnitureBaseOutputDto
    {
        /// <summary>
        /// 长度
        /// </summary>
        public int Length { get; set; }
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<BedOutputDto, BedInputDto>(this);
        }
    }
}

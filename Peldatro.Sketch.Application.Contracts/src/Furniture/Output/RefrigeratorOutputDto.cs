/*
 * Output for a refrigerator with a length and a width, both zero until assigned. GetShapeInput
 * maps these values into a RefrigeratorInputDto through PeldatroAutoMapper and returns it as
 * IShapeInput.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output
{
    public class RefrigeratorOutputDto : FurnitureBaseOutputDto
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
            return PeldatroAutoMapper.MapTo<RefrigeratorOutputDto, RefrigeratorInputDto>(this);
        }
    }
}

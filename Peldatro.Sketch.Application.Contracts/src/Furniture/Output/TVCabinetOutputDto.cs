using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output
{
    /// <summary>
    /// Output for a TV cabinet with a length and a width, both zero until assigned. GetShapeInput
    /// maps these values into a TVCabinetInputDto through PeldatroAutoMapper and returns it as
    /// IShapeInput.
    /// </summary>
    public class TVCabinetOutputDto : FurnitureBaseOutputDto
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
            return PeldatroAutoMapper.MapTo<TVCabinetOutputDto, TVCabinetInputDto>(this);
        }
    }
}

/*
 * Output for a cabinet whose operating-face length and width default to 2000 and 1800 when they
 * are never assigned. GetShapeInput maps the current values into a CabinetInputDto through
 * PeldatroAutoMapper.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output
{
    public class CabinetOutputDto : FurnitureBaseOutputDto
    {
        /// <summary>
        /// 操作面长度
        /// </summary>
        public int Length { get; set; } = 2000;

        /// <summary>
        /// 操作面宽度
        /// </summary>
        public int Width { get; set; } = 1800;

        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<CabinetOutputDto, CabinetInputDto>(this);
        }
    }
}

/*
 * Output for a strip cabinet that mirrors the input's Depth, Direction and BaseCurve. Depth is not
 * limited here to the input's option list of 300 to 650. GetShapeInput maps everything back into a
 * StripCabinetInputDto.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output
{
    public class StripCabinetOutputDto:FurnitureBaseOutputDto
    {


        /// <summary>
        /// 进深
        /// </summary>
        public int Depth { get; set; }

        /// <summary>
        /// 朝向
        /// </summary>
        public int Direction { get; set; }


        /// <summary>
        /// 边界
        /// </summary>
        public Curve BaseCurve { get; set; }

        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<StripCabinetOutputDto, StripCabinetInputDto>(this);
        }
    }
}

/*
 * Output for a gas stove that carries the same length, style, width and spacing values as
 * GasStoveInputDto. GetShapeInput rebuilds that input type by mapping, and StyleTypeChanged is not
 * invoked along this path.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output
{
    public class GasStoveOutputDto : FurnitureBaseOutputDto
    {
        public int Length { get; set; }
        public string StyleType { get; set; }
        public int Width { get; set; }
        public int Spacing { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<GasStoveOutputDto, GasStoveInputDto>(this);
        }
    }
}

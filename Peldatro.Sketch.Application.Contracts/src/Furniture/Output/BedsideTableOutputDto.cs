/*
 * Output for a bedside table that holds its length and width. GetShapeInput turns it back into a
 * BedsideTableInputDto through PeldatroAutoMapper.
 */
using Peldatro.Common;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output
{
    public class BedsideTableOutputDto : FurnitureBaseOutputDto
    {
        public int Length { get; set; }
        public int Width { get; set; }

        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<BedsideTableOutputDto, BedsideTableInputDto>(this);
        }
    }
}

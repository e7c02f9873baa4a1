/*
 * Output for a square tea table whose length and width default to 2000 and 1800 when never
 * assigned. GetShapeInput maps the values into a SquareTeaTableInputDto through
 * PeldatroAutoMapper.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture.Table;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.Table
{
    public class SquareTeaTableOutputDto:FurnitureBaseOutputDto
    {
        public int Length { get; set; } = 2000;
        
        public int Width { get; set; } = 1800;


        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<SquareTeaTableOutputDto, SquareTeaTableInputDto>(this);
        }
    }
}

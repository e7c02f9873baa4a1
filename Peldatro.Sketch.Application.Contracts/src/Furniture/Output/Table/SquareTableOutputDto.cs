/*
 * Output for a square table that defaults to 2000 by 1800. It also holds chair counts along the
 * length and along the width, plus chair length and width, all zero until assigned. GetShapeInput
 * maps everything into a SquareTableInputDto.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture.Table;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.Table
{
    public class SquareTableOutputDto : FurnitureBaseOutputDto
    {
        public int Length { get; set; } = 2000;

        public int Width { get; set; } = 1800;

        public int CountOnlength { get; set; }

        public int CountOnWidth { get; set; }
        
        public int ChairLength { get; set; }
        
        public int ChairWidth { get; set; }


        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<SquareTableOutputDto,SquareTableInputDto>(this);
        }
    }
}

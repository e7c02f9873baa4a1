/*
 * Output for a round table that holds its radius together with the number of chairs and the length
 * and width of each chair. GetShapeInput maps all of these into a RoundTableInputDto.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture.Table;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.Table
{
    public class RoundTableOutputDto : FurnitureBaseOutputDto
    {
        public int Radius { get; set; }
        
        public int ChairsCount { get; set; }
        
        public int ChairsLength { get; set; }
        
        public int ChairsWidth { get; set; }


        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<RoundTableOutputDto , RoundTableInputDto>(this); 
        }
    }
}

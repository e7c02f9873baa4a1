/*
 * Output for a bathtub that adds its size and diameter to the base node curves, along with the
 * supply height, the cold-to-hot water distance and the drain distance from the wall.
 * GetShapeInput maps everything into a BathtubInputDto.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.WaterAppliance
{
    public class BathtubOutputDto : WaterApplianceBaseOutputDto
    {
        public int Length { get; set; }
        public int Width { get; set; }
        public int Diameter { get; set; }
        public int SupplyHeight { get; set; }
        public int ColdHotWaterDistance { get; set; }
        public int DrainDistanceFromWall { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<BathtubOutputDto, BathtubInputDto>(this);
        }
    }
}

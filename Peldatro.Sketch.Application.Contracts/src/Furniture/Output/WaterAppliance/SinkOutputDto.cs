/*
 * Output for a sink with diameter, size, drain distance from the wall and the cold-to-hot water
 * distance. Its supply height is named SupplyWaterHeight rather than SupplyHeight. GetShapeInput
 * maps these into a SinkInputDto.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.WaterAppliance
{
    public class SinkOutputDto: WaterApplianceBaseOutputDto
    {
        public int Diameter { get; set; }
        public int Width { get; set; }
        public int Length { get; set; }
        public int DrainDistanceFromWall { get; set; }
        public int SupplyWaterHeight { get; set; }
        public int ColdHotWaterDistance { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<SinkOutputDto, SinkInputDto>(this);
        }
    }
}

/*
 * Output for a urinal with the same four fields as the squat toilet: supply height, cold-water
 * deviation, diameter and drain distance from the wall. GetShapeInput maps them into a
 * UrinalInputDto.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.Toilet;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.WaterAppliance.Toliet
{
    public class UrinalOutputDto : WaterApplianceBaseOutputDto 
    {
        public int SupplyHeight { get; set; }
        public int ColdHorizontalDeviation { get; set; }
        public int Diameter { get; set; }
        public int DrainDistanceFromWall { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<UrinalOutputDto,UrinalInputDto>(this);
        }
    }
}

/*
 * Output for a mop tub that holds its size, diameter, supply height, cold-water horizontal
 * deviation and drain distance from the wall. GetShapeInput maps these into a MopTubInputDto
 * through PeldatroAutoMapper.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.WaterAppliance
{
    public class MopTubOutputDto : WaterApplianceBaseOutputDto
    {
        public int Length { get; set; }
        public int Width { get; set; }
        public int SupplyHeight { get; set; }
        public int ColdHorizontalDeviation { get; set; }
        public int Diameter { get; set; }
        public int DrainDistanceFromWall { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<MopTubOutputDto, MopTubInputDto>(this);
        }
    }
}

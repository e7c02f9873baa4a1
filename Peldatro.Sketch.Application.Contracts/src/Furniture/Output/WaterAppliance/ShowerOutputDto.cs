/*
 * Output for a shower with no size fields, only supply height, cold-water horizontal deviation,
 * hot-water distance from the wall and the cold-to-hot water distance. GetShapeInput maps these
 * into a ShowerInputDto.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.WaterAppliance
{
    public class ShowerOutputDto : WaterApplianceBaseOutputDto
    {
        public int SupplyHeight { get; set; }
        public int ColdHorizontalDeviation { get; set; }
        public int HotDistanceFromWall { get; set; }
        public int ColdHotWaterDistance { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<ShowerOutputDto, ShowerInputDto>(this);
        }
    }
}

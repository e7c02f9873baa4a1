/*
 * Output for a Closetool holding its supply height, cold-water horizontal deviation, drain
 * distance from the wall and diameter. GetShapeInput maps these into a ClosetoolInputDto from the
 * Toilet input namespace.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.Toilet;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.WaterAppliance.Toliet
{
    public class ClosetoolOutputDto : WaterApplianceBaseOutputDto
    {
        public int SupplyHeight { get; set; }
        public int ColdHorizontalDeviation { get; set; }
        public int DrainDistanceFromWall { get; set; }
        public int Diameter { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<ClosetoolOutputDto, ClosetoolInputDto>(this);
        }
    }
}

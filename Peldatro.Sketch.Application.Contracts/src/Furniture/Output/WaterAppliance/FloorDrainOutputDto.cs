/*
 * Output for a floor drain that holds its length, width and diameter on top of the water-appliance
 * node lists. GetShapeInput maps these into a FloorDrainInputDto through PeldatroAutoMapper.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.WaterAppliance
{
    public class FloorDrainOutputDto : WaterApplianceBaseOutputDto
    {
        public int Length { get; set; }
        public int Width { get; set; }
        public int Diameter { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<FloorDrainOutputDto, FloorDrainInputDto>(this);
        }
    }
}

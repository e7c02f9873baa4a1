/*
 * Output for a washing machine holding its diameter, width, length and drain distance from the
 * wall. It carries no supply-height field. GetShapeInput maps these values into a
 * WashingMachineInputDto through PeldatroAutoMapper.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output.WaterAppliance
{
    public class WashingMachineOutputDto : WaterApplianceBaseOutputDto
    {
        public int Diameter { get; set; }
        public int Width { get; set; }
        public int Length { get; set; }

        public int DrainDistanceFromWall { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<WashingMachineOutputDto, WashingMachineInputDto>(this);
        }
    }
}

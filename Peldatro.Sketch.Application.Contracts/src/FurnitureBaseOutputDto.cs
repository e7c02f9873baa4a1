/*
 * Abstract, memberless furniture output base over FurnitureAndWaterApplianceBaseOutputDto.
 */
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public abstract class FurnitureBaseOutputDto : FurnitureAndWaterApplianceBaseOutputDto
    {
  
    }
}

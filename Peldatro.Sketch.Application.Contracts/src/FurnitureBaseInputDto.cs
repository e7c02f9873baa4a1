/*
 * Abstract furniture input base that adds no members of its own. It only carries the ObjectMenu,
 * Serializable and NotMenu(false) attributes on top of FurnitureAndWaterApplianceBaseInputDto.
 */
using Peldatro.Abstract;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [ObjectMenu("家具", "FurnitureBaseInputDto", 1, 1, null)]
    [Serializable]
    [NotMenu(false)]
    public abstract class FurnitureBaseInputDto : FurnitureAndWaterApplianceBaseInputDto
    {

    }
}

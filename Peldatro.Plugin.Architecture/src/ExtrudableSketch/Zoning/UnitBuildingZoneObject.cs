/*
 * Unit-building-zone variant of ZoningBaseObject, named from PeldatroObjectType.UnitBuildingZone,
 * starting with an empty UnitBuildingZoneInputDTO that ResolveInput fills with field defaults.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Zoning.Application.Contracts.DTOs;


namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Zoning
{
    public class UnitBuildingZoneObject : ZoningBaseObject
    {
        public override string EnglishName => PeldatroObjectType.UnitBuildingZone.ToString();
        public override IShapeInput Input { get; set; } = new UnitBuildingZoneInputDTO();


    }
}

/*
 * Floor-zone variant of ZoningBaseObject, named from PeldatroObjectType.FloorZone, starting with
 * an empty FloorZoneInputDTO that ResolveInput fills with field defaults.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Zoning.Application.Contracts.DTOs;


namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Zoning
{
    public class FloorZoneObject : ZoningBaseObject
    {
        public override string EnglishName => PeldatroObjectType.FloorZone.ToString();
        public override IShapeInput Input { get; set; } = new FloorZoneInputDTO();
    }
}

/*
 * Suite variant of ZoningBaseObject, named from PeldatroObjectType.Suite, starting with an empty
 * SuiteInputDTO that ResolveInput fills with field defaults.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Zoning.Application.Contracts.DTOs;


namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Zoning
{
    public class SuiteObject : ZoningBaseObject
    {
        public override string EnglishName => PeldatroObjectType.Suite.ToString();
        public override IShapeInput Input { get; set; } = new SuiteInputDTO();


    }
}

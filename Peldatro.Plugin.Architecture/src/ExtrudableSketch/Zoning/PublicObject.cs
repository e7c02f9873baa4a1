/*
 * Public-zone variant of ZoningBaseObject, named from PeldatroObjectType.Public, starting with an
 * empty PublicInputDTO that ResolveInput fills with field defaults.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Zoning.Application.Contracts.DTOs;


namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Zoning
{
    public class PublicObject : ZoningBaseObject
    {
        public override string EnglishName => PeldatroObjectType.Public.ToString();
        public override IShapeInput Input { get; set; } = new PublicInputDTO();


    }
}

/*
 * Plain wall opening that uses the base wall-opening behavior with its own input DTO and type
 * name; its empty GenerateFrameShapes override produces no frame shapes.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Door
{
    public class WallOpeningObject : WallOpeningBaseObject
    {
        public override string EnglishName => nameof(PeldatroObjectType.WallOpening);

        protected override void GenerateFrameShapes(WallOpeningBaseInputDTO inputDTO)
        {
        }

        public override IShapeInput Input { get; set; } = new WallOpeningInputDTO();
    }
}

using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Sketch.Controller;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;

namespace Peldatro.Plugin.Architecture.Controller
{
    /// <summary>
    /// Annotators of the architecture discipline: walls get the wall annotator, wall openings the
    /// opening annotator, furniture and water appliances theirs; other sketches get none.
    /// </summary>
    public class ArchitectureAnnotatorFactory : AnnotatorFactoryBase
    {
        public override Discipline Discipline => Discipline.Architecture;

        public override AnnotatorBase CreateAnnotator(SketchBaseInputDto selectedSketch)
        {
            if (selectedSketch is WallOpeningBaseInputDTO)
                return new WallOpeningAnnotator(selectedSketch);
            if (selectedSketch is WallBaseInputDto)
                return new WallBaseAnnotator(selectedSketch);
            if (selectedSketch is FurnitureAndWaterApplianceBaseInputDto)
                return new FurnitureAndWaterApplianceAnnotator(selectedSketch);
            return null;
        }
    }
}

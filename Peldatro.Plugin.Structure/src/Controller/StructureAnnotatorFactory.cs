/*
 * Chooses the annotator for the selected sketch in the structure discipline: wall inputs get a
 * WallBaseAnnotator, and any other sketch gets null.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Sketch.Controller;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Rhino;

namespace Peldatro.Plugin.Structure.Controller
{
    public class StructureAnnotatorFactory : AnnotatorFactoryBase
    {
        public override Discipline Discipline => Discipline.Structure;

        public override AnnotatorBase CreateAnnotator(SketchBaseInputDto selectedSketch)
        {
            // Callers must handle the null result for every non-wall sketch.
            if(selectedSketch is WallBaseInputDto wallBaseInputDto)
               return new WallBaseAnnotator(selectedSketch);
            return null;
        }
    }
}

/*
 * Factory contract: a discipline that selected sketches must match, and a method that builds one
 * annotator per sketch.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos;

namespace Peldatro.Plugin.Sketch.Controller
{
    public abstract class AnnotatorFactoryBase
    {
        //抽象工厂 生产该专业的类型注释器 
        public abstract Discipline Discipline { get; }

        public abstract AnnotatorBase CreateAnnotator(SketchBaseInputDto selectedSketch);
    }
}

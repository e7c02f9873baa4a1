/*
 * Base state for an annotation controller: the sketch being annotated, the lines and geometry it
 * produces, and the sketches it changes, plus abstract steps that subclasses implement to walk
 * editable indices, add lines, cancel, and accept an input value.
 */
using Peldatro.Sketch.Application.Contracts.Dtos;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Plugin.Sketch.Controller
{

    public abstract class ControllerBase
    {
        //操作ID 通过时间戳生成
        public long Id { get; set; }


        public bool IsEditing { get; set; }

        public SketchBaseInputDto AnnotatedSketch { get; }

        public List<Line> AnnotateLines { get; } = new List<Line>();

        public List<GeometryBase> Geometries { get; } = new List<GeometryBase>();

        public List<SketchBaseInputDto> ChangedSketchs { get; } = new List<SketchBaseInputDto>();

        public ControllerBase(SketchBaseInputDto annotatedSketch)
        {
            AnnotatedSketch = annotatedSketch;
            // Ticks of the local clock, so two controllers built within the same tick get equal
            // ids.
            Id = System.DateTime.Now.Ticks;
        }

        public virtual bool IsEditable(int idx) { return true; }

        public abstract void SetCurrentAnnotationEditIndex(int idx);

        public abstract bool GetNextAnnotationEditIndex(out int idx);

        public abstract void AddAnnotationLines();

        public abstract void CancelAnnotation();

        public abstract void OnFinishInput(int val);
    }
}

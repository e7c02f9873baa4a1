/*
 * Keeps one active annotator driven by workspace selection: a single selected sketch of the
 * factory's discipline replaces the current annotator.
 */
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos;

namespace Peldatro.Plugin.Sketch.Controller
{
    public class AnnotatorManager
    {
        public AnnotatorManager(AnnotatorFactoryBase factory)
        {
            Workspace.Instance.ShapeSelect += Instance_ShapeSelect;
            _factory = factory;
        }

        private readonly AnnotatorFactoryBase _factory;

        private void Instance_ShapeSelect(Abstract.IShapeInput[] obj)
        {
            if (obj.Length != 1) return;
            if (!(obj[0] is SketchBaseInputDto inputDto)) return;
            if (obj[0].Discipline != _factory.Discipline) return;

            // The old annotator is stopped before it is replaced, so it does not keep running; a
            // null from the factory leaves no annotator active.
            CurrentAnnotator?.StopAnnotate();
            CurrentAnnotator = _factory.CreateAnnotator(inputDto);
            CurrentAnnotator?.BeginAnnotate();
        }

        public AnnotatorBase CurrentAnnotator;

        public void StopAnnotat()
        {
            CurrentAnnotator?.StopAnnotate();
            // This is the only place the handler added in the constructor is removed; until it
            // runs, new selections keep creating annotators.
            Workspace.Instance.ShapeSelect -= Instance_ShapeSelect;
        }
    }
}

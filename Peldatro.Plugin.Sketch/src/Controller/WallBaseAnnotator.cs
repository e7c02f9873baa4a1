/*
 * Wall-base annotator: it registers a single WallBaseController for the selected sketch and leaves
 * moving and placing as no-ops.
 */
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.UI;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Rhino.Geometry;
using System.Threading.Tasks;

namespace Peldatro.Plugin.Sketch.Controller
{
    public class WallBaseAnnotator : AnnotatorBase
    {
        public WallBaseAnnotator(SketchBaseInputDto selectedSketch) : base(selectedSketch)
        {
        }

        protected override void AddControllers()
        {
            Controllers.Add(new WallBaseController(SelectedSketch));
        }

        protected override Plane GetMovedSketchPlane()
        {
            // Returns a default struct with a zero origin and zero axis vectors, not
            // Plane.WorldXY.
            return new Plane();
        }

        protected override Task PlaceTo()
        {
            // Completes at once, so awaiting callers continue without any placement.
            return Task.CompletedTask;
        }

        protected override void SketchOnMove(Vector3d vector)
        {
            return;
        }
    }
}

using System.Threading.Tasks;
using Rhino.Geometry;
using Peldatro.Plugin.Sketch.Controller;
using Peldatro.Sketch.Application.Contracts.Dtos;

namespace Peldatro.Plugin.Architecture.Controller
{
    /// <summary>
    /// Dimensions of a selected furniture piece or water appliance: one
    /// FurnitureAndWaterApplianceController bound to the selected sketch, as the wall annotator has
    /// its wall controller; moving and placing do nothing.
    /// </summary>
    public class FurnitureAndWaterApplianceAnnotator : AnnotatorBase
    {
        public FurnitureAndWaterApplianceAnnotator(SketchBaseInputDto selectedSketch) : base(selectedSketch)
        {
        }

        protected override void AddControllers()
        {
            Controllers.Add(new FurnitureAndWaterApplianceController(SelectedSketch));
        }

        protected override Plane GetMovedSketchPlane()
        {
            return new Plane();
        }

        protected override Task PlaceTo()
        {
            return Task.CompletedTask;
        }

        protected override void SketchOnMove(Vector3d vector)
        {
        }
    }
}

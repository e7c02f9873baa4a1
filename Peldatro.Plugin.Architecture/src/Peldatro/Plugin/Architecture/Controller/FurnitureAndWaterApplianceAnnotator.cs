using Peldatro.Plugin.Sketch.Controller;
using Peldatro.Sketch.Application.Contracts.Dtos;

namespace Peldatro.Plugin.Architecture.Controller
{
    /// <summary>
    /// Dimensions of a selected furniture piece or water appliance: one
    /// FurnitureAndWaterApplianceController bound to the selected sketch in place of the wall
    /// annotator's wall controller; like it, moving and placing do nothing.
    /// </summary>
    public class FurnitureAndWaterApplianceAnnotator : WallBaseAnnotator
    {
        public FurnitureAndWaterApplianceAnnotator(SketchBaseInputDto selectedSketch) : base(selectedSketch)
        {
        }

        protected override void AddControllers()
        {
            Controllers.Add(new FurnitureAndWaterApplianceController(SelectedSketch));
        }
    }
}

using Peldatro.Plugin.Sketch.RenderObjects;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance
{
    /// <summary>
    /// Common base for the water appliance symbols. It adds nothing to SketchBaseObject.
    /// </summary>
    public partial class WaterApplianceBaseObject : SketchBaseObject
    {
    }
}

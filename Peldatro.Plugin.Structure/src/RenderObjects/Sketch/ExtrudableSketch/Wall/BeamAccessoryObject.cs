/*
 * Concrete accessory beam drawing object whose only change is starting with a
 * BeamAccessoryInputDTO as its input.
 */
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Peldatro.Plugin.Graphics;


namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Wall { 
    public class BeamAccessoryObject : AccessoryBeamBaseObject
    {
        public override Abstract.IShapeInput Input { get; set; } = new BeamAccessoryInputDTO();
    }
}

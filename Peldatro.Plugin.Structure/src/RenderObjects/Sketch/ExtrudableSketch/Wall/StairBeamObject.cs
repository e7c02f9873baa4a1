/*
 * Stair-beam variant of AccessoryBeamBaseObject. All its behaviour is inherited, and only Input is
 * overridden so it starts as a new StairBeamInputDTO.
 */
using Peldatro.Abstract;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Rhino.Geometry;
using Serilog;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.UI.UserControls;
namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Wall
{
    public class StairBeamObject : AccessoryBeamBaseObject
    {
        public override IShapeInput Input { get; set; } = new StairBeamInputDTO();
    }
}

/*
 * Tie beam sketch object that takes its behavior from AccessoryBeamBaseObject and only starts with
 * a new TieBeamInputDTO as its input.
 */
using Peldatro.Abstract;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Rhino;
using Rhino.Commands;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Wall
{
    public class TieBeamObject : AccessoryBeamBaseObject
    {
        public override IShapeInput Input { get; set; } = new TieBeamInputDTO();
    }
}

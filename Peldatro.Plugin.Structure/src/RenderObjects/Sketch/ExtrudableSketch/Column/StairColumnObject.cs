/*
 * A tie column with no code of its own beyond its input. It starts from a StairColumnInputDTO, and
 * TieColumnBaseObject does all plane selection, elevation and preview drawing through that input.
 */
using Peldatro.Abstract;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Geometry;
using Rhino;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Rhino.Input.Custom;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Column
{
    public class StairColumnObject : TieColumnBaseObject
    {
        public override IShapeInput Input { get; set; } = new StairColumnInputDTO();
    }
}

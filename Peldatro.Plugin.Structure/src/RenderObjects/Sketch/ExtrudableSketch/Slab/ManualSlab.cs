/*
 * Commits a hand-drawn slab when its command runs; Build draws nothing, and the input is named and
 * committed as an add only when a contour is present.
 */
using Peldatro.Abstract;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos.Room;
using Rhino;
using Rhino.Commands;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Slab
{
    public class ManualSlab : RoomBaseObject
    {
        public override IShapeInput Input { get; set; } = new SlabInputDto();

        public override void Build()
        {
        }

        public override string EnglishName => "manualslab";

        public override bool IsBuildInputObject => false;

        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);
            var input = this.Input as SlabInputDto;
            // Without a contour nothing is committed and the name is left unchanged.
            if (input!.Contour != null)
            {
                // Fixed Chinese label meaning "hand-drawn slab".
                input.Name = "手绘楼板";
                Workspace.Instance.CommitInputAsync(this.Input, "add", "input");
            }
        }
    }
}

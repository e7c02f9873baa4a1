/*
 * Commits a hand-drawn accessory slab when its command runs, with no point picking and an empty
 * Build. The input is always marked as not extended, and it is named and committed only when a
 * contour is present.
 */
using Peldatro.Abstract;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Room;
using Rhino;
using Rhino.Commands;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Slab
{

    public class AccessorySlabObject : AccessorySlabBaseObject
    {
        public override IShapeInput Input { get; set; } = new AccessorySlabInputDTO();

        public override void Build()
        {
        }

        protected override bool _needGetPoint => false;

        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);
            var input = this.Input as AccessorySlabInputDTO;
            input!.IsExtend = false;
            if (input.Contour != null)
            {
                // Fixed Chinese label meaning "hand-drawn construction slab".
                input.Name = "手绘构造楼板";
                Workspace.Instance.CommitInputAsync(this.Input, "add", "input");
            }
        }
    }
}

/*
 * A parapet, a non-bearing wall whose name is "parapet" and whose input starts as an empty
 * ParapetInputDto. The constructor subscribes two empty handlers to the shared Workspace.Instance
 * OnDraw and OnDelete events. CancelRegisterEvents runs the base cleanup first and then removes
 * those handlers.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.Graphics.Views;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.UI.UserControls;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input.Custom;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Wall
{
    public class ParapetObject : NonBearingWallBaseObject
    {
        public override string EnglishName => "parapet";
        public override IShapeInput Input { get; set; } = new ParapetInputDto();

        public ParapetObject()
        {
            Workspace.Instance.OnDraw += Instance_OnDraw;
            Workspace.Instance.OnDelete += Instance_OnDelete;
        }

        private void Instance_OnDraw(IShapeOutput obj)
        {
        }

        private void Instance_OnDelete(IShapeOutput obj)
        {
        }

        /// <summary>
        /// Detaches the same handler methods the constructor attached. Until this runs, the shared
        /// Workspace instance holds a reference to this object through its events.
        /// </summary>
        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            Workspace.Instance.OnDraw -= Instance_OnDraw;
            Workspace.Instance.OnDelete -= Instance_OnDelete;
        }
    }
}

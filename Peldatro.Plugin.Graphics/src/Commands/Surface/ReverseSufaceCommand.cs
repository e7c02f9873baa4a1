/*
 * Reverses the orientation of the edited Brep when a face is clicked, and highlights the face
 * under the cursor while hovering.
 */
using Peldatro.Plugin.Graphics.Properties;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using System.Drawing;
using System.Windows.Forms;

namespace Peldatro.Plugin.Graphics.Commands.Surface
{
    public class ReverseSufaceCommand : SurfaceCommandBase
    {
        public override string EnglishName => "ReverseSurface";
        protected override Cursor Cursor => LoadCursor(Resources.paint);

        public ReverseSufaceCommand(bool isFlip) : base(isFlip)
        {
        }

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);
            if (_componentIndex.ComponentIndexType == ComponentIndexType.BrepFace)
            {
                _brepObject.HighlightSubObject(_componentIndex, true);
            }
        }

        protected override void OnGetPoint(Point3d point)
        {
            base.OnGetPoint(point);
            if (_componentIndex.ComponentIndexType == ComponentIndexType.BrepFace)
            {
                // Flip acts on the whole Brep, so every face is reversed, not just the clicked
                // one. The workspace update is started without being awaited.
                _brepObject.BrepGeometry.Flip();
                Workspace.Instance.UpdateEditCladdingShapeAsync(_brepObject.BrepGeometry);
            }
        }
    }
}

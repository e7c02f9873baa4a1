using System;
using System.IO;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using WinForms = System.Windows.Forms;

namespace Peldatro.Plugin.Graphics.Commands.Surface
{
    /// <summary>
    /// Base of the face-editing commands on the brep being edited (the workspace's edit object):
    /// the pick is kept on its faces; while the cursor moves, the face under it is found
    /// (_componentIndex, _normal); each pick goes to OnGetPoint, until the user cancels. An update
    /// replaces the edit object in the document, so it is read afresh for every pick and move.
    /// </summary>
    public abstract class SurfaceCommandBase : Command
    {
        /// <summary>
        /// Points farther than this from every curve are not snapped by DynamicLocate.
        /// </summary>
        private const double SnapDistance = 100;

        private readonly bool _isFlip;

        protected BrepObject _brepObject;

        protected ComponentIndex _componentIndex = ComponentIndex.Unset;

        protected Vector3d _normal;

        /// <summary>
        /// isFlip: the faces of the edited brep point inwards, so the normal under the cursor is
        /// reversed.
        /// </summary>
        protected SurfaceCommandBase(bool isFlip)
        {
            _isFlip = isFlip;
        }

        protected virtual WinForms.Cursor Cursor => WinForms.Cursor.Current;

        public void ExcuteCommand(RhinoDoc doc) => RunCommand(doc, RunMode.Interactive);

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            _brepObject = EditedObject();
            if (_brepObject == null)
            {
                return Result.Nothing;
            }

            while (true)
            {
                var getPoint = new GetPoint();
                getPoint.SetCommandPrompt(EnglishName);
                getPoint.Constrain(_brepObject.BrepGeometry, -1, -1, false);
                getPoint.DynamicDraw += (s, e) => OnMouseMove(e);
                WinForms.Cursor.Current = Cursor;
                if (getPoint.Get() != GetResult.Point)
                {
                    return Result.Cancel;
                }

                OnGetPoint(getPoint.Point());
                _brepObject = EditedObject() ?? _brepObject;
            }
        }

        /// <summary>
        /// The object of the brep being edited, as the document holds it now.
        /// </summary>
        protected virtual BrepObject EditedObject() => Workspace.Instance.GetEditCladdingObject();

        /// <summary>
        /// Finds the face of the edited brep under the cursor (inside its trims, so of two pieces
        /// of a split face the one the cursor is on).
        /// </summary>
        protected virtual void OnMouseMove(GetPointDrawEventArgs e)
        {
            _brepObject = EditedObject() ?? _brepObject;
            var brep = _brepObject?.BrepGeometry;
            if (brep == null || !brep.ClosestPoint(e.CurrentPoint, out _, out var ci, out var u, out var v, 0, out _) || ci.ComponentIndexType != ComponentIndexType.BrepFace)
            {
                return;
            }

            _componentIndex = ci;
            _normal = brep.Faces[ci.Index].NormalAt(u, v);
            if (_isFlip)
            {
                _normal.Reverse();
            }
        }

        protected virtual void OnGetPoint(Point3d point)
        {
            _brepObject?.HighlightSubObject(_componentIndex, false);
        }

        protected WinForms.Cursor LoadCursor(byte[] resource) => new WinForms.Cursor(new MemoryStream(resource));

        /// <summary>
        /// The cursor point snapped to the nearest point of the curves when it is close to one.
        /// </summary>
        protected Point3d DynamicLocate(GetPointDrawEventArgs e, Curve[] curves)
        {
            var located = e.CurrentPoint;
            var best = SnapDistance;
            foreach (var curve in curves)
            {
                curve.ClosestPoint(e.CurrentPoint, out var t, 0);
                var point = curve.PointAt(t);
                var distance = point.DistanceTo(e.CurrentPoint);
                if (distance < best)
                {
                    best = distance;
                    located = point;
                }
            }

            e.Display.DrawPoint(located, System.Drawing.Color.Red);
            return located;
        }

        /// <summary>
        /// After a face was split, the pieces added at the end of the brep take the split face's
        /// material and hatches (user strings keyed by face index); the other faces keep theirs.
        /// </summary>
        protected void UpdateSplitMaterialInfo(int splitFaceIndex, Brep result)
        {
            var source = _brepObject.BrepGeometry;
            for (var i = 0; i < source.Faces.Count; i++)
            {
                CopyFaceStrings(source, i, result, i);
            }

            for (var i = source.Faces.Count; i < result.Faces.Count; i++)
            {
                CopyFaceStrings(source, splitFaceIndex, result, i);
            }
        }

        /// <summary>
        /// After two faces were merged into the first, the faces above the second move down one
        /// index, and their material and hatches with them.
        /// </summary>
        protected void UpdateMergeMaterialInfo(int keptFaceIndex, int removedFaceIndex, Brep brep)
        {
            for (var i = removedFaceIndex; i < brep.Faces.Count; i++)
            {
                CopyFaceStrings(brep, i + 1, brep, i);
            }

            foreach (var key in FaceKeys(brep.Faces.Count))
            {
                brep.DeleteUserString(key);
            }
        }

        private static readonly string[] Prefixes = { "", "GeneralHatch", "DetailHatch", "Id" };

        private static string[] FaceKeys(int faceIndex) => Prefixes.Select(p => p + faceIndex).ToArray();

        private static void CopyFaceStrings(Brep from, int fromIndex, Brep to, int toIndex)
        {
            foreach (var prefix in Prefixes)
            {
                var value = from.GetUserString(prefix + fromIndex);
                if (string.IsNullOrEmpty(value))
                {
                    to.DeleteUserString(prefix + toIndex);
                }
                else
                {
                    to.SetUserString(prefix + toIndex, value);
                }
            }
        }
    }
}

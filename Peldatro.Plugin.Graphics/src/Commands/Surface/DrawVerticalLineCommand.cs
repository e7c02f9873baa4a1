/*
 * Previews and applies a vertical cut through the hovered Brep face. On each mouse move over a
 * face, it gathers the face edges lying straight above or below the cursor and gets a point from
 * DynamicLocate with them. It then intersects a tall vertical line through that point with the
 * face, draws the pieces in red and keeps them in _curves. A click splits the face with whatever
 * _curves holds and sends the result to the workspace.
 */
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics.Properties;
using Rhino.Collections;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using WinForms = System.Windows.Forms;

namespace Peldatro.Plugin.Graphics.Commands.Surface
{
    public class DrawVerticalLineCommand:SurfaceCommandBase
    {
        public override string EnglishName => "DrawVerticalLine";
        protected override WinForms.Cursor Cursor => LoadCursor(Resources.draw);
        private List<Curve> _curves = new List<Curve>();
        public DrawVerticalLineCommand(bool isFlip):base(isFlip)
        {
        }

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);
            if (_componentIndex.ComponentIndexType == ComponentIndexType.BrepFace)
            {
                BrepFace face = _brepObject.BrepGeometry.Faces[_componentIndex.Index];
                int[] faceEdges = face.AdjacentEdges();
                List<Curve> curveList = new List<Curve>();
                foreach (int edgeIndex in faceEdges)
                {
                    // Get edges of face
                    BrepEdge edge = _brepObject.BrepGeometry.Edges[edgeIndex];
                    // Get closest points on edges
                    edge.EdgeCurve.ClosestPoint(e.CurrentPoint, out double closestT);
                    Point3d closestPointInEdge = edge.EdgeCurve.PointAt(closestT);
                    // IsParallelTo returns 1 or -1 for same or opposite direction and 0 otherwise.
                    // An edge is therefore kept when its nearest point lies directly above or
                    // below the cursor, within 0.01 radians.
                    if ((closestPointInEdge - e.CurrentPoint).IsParallelTo(Vector3d.ZAxis, 0.01) != 0)
                    {
                        curveList.Add(edge.EdgeCurve);
                    }
                }
                Point3d zPt = DynamicLocate(e, curveList.ToArray());
                Point3d pt = new Point3d(zPt);
                Point3d pt_next = new Point3d(zPt);
                // The line runs 50000 units up and 50000 units down from the located point.
                pt.Transform(Transform.Translation(Vector3d.ZAxis * 50000));
                pt_next.Transform(Transform.Translation(-Vector3d.ZAxis * 50000));
                LineCurve l1 = new LineCurve(pt, pt_next);
                BrepFace curF = _brepObject.BrepGeometry.Faces[_componentIndex.Index];
                // The intersection tolerance is 1. Single crossings come back as points in c2, and
                // stretches where the line lies in the face come back as overlapCurves.
                Rhino.Geometry.Intersect.Intersection.CurveBrepFace(l1, curF, 1, out Curve[] overlapCurves, out Point3d[] c2);
                // _curves is rebuilt on every move over a face and otherwise keeps the last
                // preview, which a click then uses.
                _curves.Clear();
                if (c2.Length > 1)
                {
                    // Consecutive crossing points are joined pairwise: four crossings p0 to p3
                    // give three segments, p0-p1, p1-p2 and p2-p3.
                    for (int i = 0; i < c2.Length - 1; i++)
                    {
                        LineCurve line = new LineCurve(c2[i], c2[i + 1]);
                        _curves.Add(line);
                        e.Display.DrawCurve(line, System.Drawing.Color.Red);
                    }
                }
                // When the line overlaps the face, the overlap curves replace the segments built
                // from crossing points.
                if (overlapCurves.Any())
                {
                    _curves = overlapCurves.ToList();
                    _curves.ForEach(c => e.Display.DrawCurve(c, System.Drawing.Color.Red));
                }
            }
        }

        protected override async void OnGetPoint(Point3d point)
        {
            base.OnGetPoint(point);
            // With nothing previewed the click does nothing. The split tolerance is 1, and a null
            // result leaves the shape unchanged.
            if (_curves.Any())
            {
                BrepFace curF = _brepObject.BrepGeometry.Faces[_componentIndex.Index];
                Brep result = curF.Split(_curves, 1);
                if (result == null)
                {
                    return;
                }
                UpdateSplitMaterialInfo(_componentIndex.Index, result);
                await Workspace.Instance.UpdateEditCladdingShapeAsync(result);
            }
        }
    }
}

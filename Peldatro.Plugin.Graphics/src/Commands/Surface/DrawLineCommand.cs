/*
 * Lets the user draw a polyline across the hovered Brep face and splits that face with it. Each
 * click adds a point that FindClosestPoint first snaps to a face edge or to an earlier point. The
 * mouse-move preview draws the committed points plus the snapped cursor in red. From the second
 * click on, the face is split and the result is sent to the workspace. _points is shared by
 * preview and clicks and is never cleared in this class, so every split uses all points picked so
 * far.
 */
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics.Properties;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using WinForms = System.Windows.Forms;

namespace Peldatro.Plugin.Graphics.Commands.Surface
{
    public class DrawLineCommand : SurfaceCommandBase
    {
        public override string EnglishName => "DrawLine";
        protected override WinForms.Cursor Cursor => LoadCursor(Resources.draw);

        private List<Point3d> _points = new List<Point3d>();

        public DrawLineCommand(bool isFlip) : base(isFlip)
        {
        }

        /// <summary>
        /// Edges of the current face take priority: if the nearest edge point is under 100 units
        /// away, it is returned. Earlier picked points are tried, with the same 100 limit, only
        /// when no edge is that close; otherwise the input comes back unchanged. Example: a cursor
        /// 40 from an edge and 10 from a previous point snaps to the edge.
        /// </summary>
        private Point3d FindClosestPoint(Point3d point)
        {
            BrepFace face = _brepObject.BrepGeometry.Faces[_componentIndex.Index];
            int[] faceEdges = face.AdjacentEdges();

            double minDis = double.MaxValue;
            // If point is close to an edge of the face, snap it to that edge
            Point3d closestPoint = new Point3d();
            foreach (int edgeIndex in faceEdges)
            {
                // Get edges of face
                BrepEdge edge = _brepObject.BrepGeometry.Edges[edgeIndex];
                // Get closest points on edges
                edge.EdgeCurve.ClosestPoint(point, out double closestT);
                Point3d closestPointInEdge = edge.EdgeCurve.PointAt(closestT);
                double tempDis = (closestPointInEdge - point).Length;
                // minDis tracks the nearest edge overall, so the stored point is the nearest edge
                // point whenever that one lies within 100.
                if (tempDis < minDis)
                {
                    minDis = tempDis;
                    if (tempDis < 100)
                    {
                        closestPoint = closestPointInEdge;
                    }
                }
            }
            // If the point didn't intersect with edge, compare with the point already exist
            if (closestPoint == new Point3d())
            {
                minDis = double.MaxValue;
                foreach (Point3d curvePoint in _points)
                {
                    double tempDis = (curvePoint - point).Length;
                    if (tempDis < minDis)
                    {
                        minDis = tempDis;
                        if (tempDis < 100)
                        {
                            closestPoint = curvePoint;
                        }
                    }
                }
            }

            return closestPoint == new Point3d() ? point : closestPoint;
        }

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);
            // Nothing is previewed before the first click, because a polyline needs at least two
            // points.
            if (_points.Any())
            {
                List<Point3d> pts = new List<Point3d>();
                pts.AddRange(_points);
                pts.Add(FindClosestPoint(e.CurrentPoint));
                Polyline pl = new Polyline(pts);
                e.Display.DrawCurve(pl.ToPolylineCurve(), System.Drawing.Color.Red);
            }
        }

        protected override async void OnGetPoint(Point3d point)
        {
            base.OnGetPoint(point);
            _points.Add(FindClosestPoint(point));
            // A single point cannot cut, so splitting waits for the second click; the split
            // tolerance is 1.
            if (_points.Count > 1)
            {
                Polyline polyline = new Polyline(_points);
                BrepFace face = _brepObject.BrepGeometry.Faces[_componentIndex.Index];
                Brep result = face.Split(new List<Curve> { polyline.ToPolylineCurve() }, 1);
                // A failed split leaves both the shape and the material info untouched.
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

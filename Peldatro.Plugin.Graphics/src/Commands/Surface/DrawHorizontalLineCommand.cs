/*
 * Previews and applies a cut across a picked Brep face. On each mouse move over a face, some of
 * its adjacent edges go to DynamicLocate for a point. A long line is cast through that point,
 * turned a quarter turn about _normal, and intersected with the face. The resulting pieces are
 * drawn in red and kept in _curves. A pick then splits the face by those pieces and passes the
 * result to the workspace.
 */
using Peldatro.Plugin.Graphics.Properties;
using Peldatro.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Peldatro.Plugin.UI;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input.Custom;

namespace Peldatro.Plugin.Graphics.Commands.Surface;

/// <summary>
/// 绘制水平线
/// </summary>
public class DrawHorizontalLineCommand : SurfaceCommandBase
{
    public override string EnglishName => "DrawHorizontalLine";
    protected override Cursor Cursor => LoadCursor(Resources.draw);

    /// <summary>
    /// Cut curves from the most recent mouse move, so a pick splits by exactly what was last
    /// previewed.
    /// </summary>
    private List<Curve> _curves = new List<Curve>();

    public DrawHorizontalLineCommand(bool isFlip) : base(isFlip)
    { }

    protected override void OnMouseMove(GetPointDrawEventArgs e)
    {
        base.OnMouseMove(e);

        if (_componentIndex.ComponentIndexType == ComponentIndexType.BrepFace)
        {
            BrepFace face = _brepObject.BrepGeometry.Faces[_componentIndex.Index]; // 选中的面
            // 遍历面的轮廓边缘
            int[] edges = face.AdjacentEdges();

            var parallelZEdge = new  List<Curve>();
            foreach (int edge in edges)
            {
                BrepEdge adjEdge = _brepObject.BrepGeometry.Edges[edge];
                adjEdge.EdgeCurve.ClosestPoint(e.CurrentPoint, out double t);
                Point3d ptAtT = adjEdge.EdgeCurve.PointAt(t);
                // Keeps an edge only when the offset from the cursor to the edge's closest point
                // is not along Z within 0.01 radians; IsParallelTo returns 0 for neither parallel
                // nor antiparallel.
                if ((ptAtT - e.CurrentPoint).IsParallelTo(Vector3d.ZAxis, 0.01) == 0) 
                    parallelZEdge.Add(adjEdge.EdgeCurve);
            }
          
            var resPoint = DynamicLocate(e, parallelZEdge.ToArray());
            var p1 = new Point3d(resPoint);
            var p2 = new Point3d(resPoint);
            // The line is 100000 long and centred on the located point. For a vertical face with a
            // horizontal _normal, the quarter turn lays it horizontal in the face's plane.
            p1.Transform(Transform.Translation(Vector3d.ZAxis * 50000));
            p2.Transform(Transform.Translation(-Vector3d.ZAxis * 50000));
            var zLine = new LineCurve(p1, p2);
            zLine.Rotate(Math.PI / 2, _normal, resPoint);
            var f = _brepObject.BrepGeometry.Faces[_componentIndex.Index];
            Intersection.CurveBrepFace(zLine, f, 1, out Curve[] intersectionCurves, out Point3d[] iPoints);

            

            _curves.Clear();
            // Two or more intersection points become consecutive segments, so four points give
            // three segments.
            if (iPoints.Length > 1)
            {
                for (int i =0;i < iPoints.Length-1;i++)
                {
                    var c = new LineCurve(iPoints[i],iPoints[i+1]);
                    _curves.Add(c);
                    e.Display.DrawCurve(c, Color.Red);
                }
            }
            // Overlap curves, when present, replace the segments as the cut set.
            if (intersectionCurves.Any())
            {
                _curves = intersectionCurves.ToList();
                _curves.ForEach(c => e.Display.DrawCurve(c, Color.Red));
            }
        }
    }

    protected override async void OnGetPoint(Point3d point)
    {
        base.OnGetPoint(point);
        if (_curves.Any())
        {
            BrepFace face = _brepObject.BrepGeometry.Faces[_componentIndex.Index];
            // A null split result leaves the face and workspace unchanged.
            Brep newSubBrep = face.Split(_curves, 1);
            if (newSubBrep == null)
            {
                return;
            }
            UpdateSplitMaterialInfo(_componentIndex.Index, newSubBrep);
            await Workspace.Instance.UpdateEditCladdingShapeAsync(newSubBrep);
        }
    }
}

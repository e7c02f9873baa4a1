/*
 * Extension methods that turn an orthogonal grid DTO's lines and spacing groups into planes.
 * SpacingGroupsToLocations expands the spacing groups into running offsets. Those offsets scale
 * the grid plane's X and Y axes to place a plane at every intersection, along one grid line, or
 * only inside a rectangle. GetColumnPlane instead snaps a point to the nearest grid curve. Find
 * maps a curve back to its family and list index, and PlanesAtGridCurve depends on that mapping.
 */
using Peldatro.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Plugin.Sketch.Extensions;

public static class OrthogonalGridExtensions
{
    /// <summary>
    /// 根据点获取格子面（最近面且点在面周围100）
    /// </summary>
    public static bool GetColumnPlane(this OrthogonalGridOutputDTO orthogonalGrid, Point3d point, out Plane plane)
    {
        // Both families are searched together, and Horizontals.Contains later tells which family a
        // hit came from.
        var lines = orthogonalGrid.Horizontals.Union(orthogonalGrid.Verticals);
        Curve? curve = null;
        double minLength = -1;
        foreach (var line in lines)
        {
            // ClosestPoint with a maximum distance of 100 returns false for curves farther than
            // 100 from the point, so those curves never become candidates.
            if (line.ClosestPoint(point, out double t, 100))
            {
                var length = (line.PointAt(t) - point).Length;
                // A candidate within 10 of the best distance so far replaces it only if it is a
                // horizontal. For example, with a best of 40 on a vertical, a horizontal at 45
                // wins and a vertical at 35 is ignored.
                if (minLength != -1 && Math.Abs(minLength - length) < 10)
                {
                    if (orthogonalGrid.Horizontals.Contains(line))
                    {
                        minLength = length;
                        curve = line;
                    }
                }
                else if (minLength == -1)
                {
                    minLength = length;
                    curve = line;
                }
                else if (length < minLength)
                {
                    minLength = length;
                    curve = line;
                }
            }
        }
        if (curve == null)
        {
            plane = default;
            return false;
        }
        // The plane's origin is the input point, not the curve point. For a horizontal, the X axis
        // is the unit tangent and the Y axis is that tangent turned a quarter turn
        // counter-clockwise about world Z.
        if (orthogonalGrid.Horizontals.Contains(curve))
        {
            curve.ClosestPoint(point, out double t);
            var tan = curve.TangentAt(t);
            tan.Unitize();
            var tan2 = new Vector3d(tan);
            tan2.Rotate(Math.PI / 2, Vector3d.ZAxis);
            plane = new Plane(point, tan, tan2);
        }
        else
        {
            // For a vertical, the X axis is the tangent turned a quarter turn clockwise about
            // world Z, and the Y axis is the unrotated tangent.
            curve.ClosestPoint(point, out double t);
            var tan = curve.TangentAt(t);
            tan.Unitize();
            var tan2 = new Vector3d(tan);
            tan.Rotate(-Math.PI / 2, Vector3d.ZAxis);
            plane = new Plane(point, tan, tan2);
        }
        return true;
    }

    /// <summary>
    /// Matches c by geometric equality, first in Horizontals and then in Verticals. The family
    /// comes back through isVertical and the list position through index, which is -1 when there is
    /// no match.
    /// </summary>
    public static bool Find(this OrthogonalGridOutputDTO orthogonalGrid, Curve c, out bool isVertical, out int index)
    {
        var find = orthogonalGrid.Horizontals.FirstOrDefault(x => GeometryBase.GeometryEquals(x, c));
        if (find != null)
        {
            isVertical = false;
            index = orthogonalGrid.Horizontals.IndexOf(find);
            return true;
        }
        var find2 = orthogonalGrid.Verticals.FirstOrDefault(x => GeometryBase.GeometryEquals(x, c));
        if (find2 != null)
        {
            isVertical = true;
            index = orthogonalGrid.Verticals.IndexOf(find2);
            Log.Information($"{orthogonalGrid.Verticals.Count}:{index}");
            return true;
        }
        isVertical = false;
        index = -1;
        return false;
    }

    /// <summary>
    /// Returns one plane per crossing on grid curve c. A horizontal at index k is paired with every
    /// vertical location, and a vertical with every horizontal location, so curve index k must line
    /// up with location k.
    /// </summary>
    public static List<Plane> PlanesAtGridCurve(this OrthogonalGridOutputDTO orthogonalGrid, Curve c)
    {
        var planes = new List<Plane>();
        var verticalPoints = SpacingGroupsToLocations(orthogonalGrid.VerticalSpacingGroups);
        var horizontalPoints = SpacingGroupsToLocations(orthogonalGrid.HorizontalSpacingGroups);
        if (!orthogonalGrid.Find(c, out var vertical, out var index))
        {
            return planes;
        }
        if (index == -1)
        {
            return planes;
        }
        if (!vertical)
        {
            for (int i = 0; i < verticalPoints.Count; i++)
            {

                Plane plane = new Plane(orthogonalGrid.Plane);
                // Vertical locations scale the X axis and horizontal locations scale the Y axis.
                // For example, verticalPoints[i]=6000 and horizontalPoints[index]=3000 move the
                // origin 6000 along X and 3000 along Y.
                var vec = orthogonalGrid.Plane.XAxis * verticalPoints[i] + orthogonalGrid.Plane.YAxis * horizontalPoints[index];
                plane.Translate(vec);
                planes.Add(plane);
            }
        }
        else
        {
            for (int j = 0; j < horizontalPoints.Count; j++)
            {

                Plane plane = new Plane(orthogonalGrid.Plane);
                var vec = orthogonalGrid.Plane.XAxis * verticalPoints[index] + orthogonalGrid.Plane.YAxis * horizontalPoints[j];
                plane.Translate(vec);
                planes.Add(plane);
            }
        }
        return planes;
    }

    /// <summary>
    /// Bounds of all grid lines, measured in the grid plane, with the oriented box returned through
    /// box.
    /// </summary>
    public static BoundingBox GetBoundingBox(this OrthogonalGridOutputDTO orthogonalGrid,out Box box)
    {
        return orthogonalGrid.Horizontals.Union(orthogonalGrid.Verticals).GetBoundingBox(orthogonalGrid.Plane,out box) ;
    }

    /// <summary>
    /// Expands (space, count) groups into running offsets from 0. For example, [(3000,2),(1500,1)]
    /// gives 0, 3000, 6000, 7500, and an empty group list gives an empty list rather than [0].
    /// </summary>
    static List<int> SpacingGroupsToLocations(List<(int space, int count)> spaceGroups)
    {
        var points = new List<int>();
        var first = true;
        foreach (var spaces in spaceGroups)
        {
            // The 0 origin is added only before the first group, so each later group continues
            // from the last offset.
            if (first)
            {
                points.Add(0);
                first = false;
            }
            for (int i = 0; i < spaces.count; i++)
            {
                points.Add(points.Last() + spaces.space);
            }
        }
        return points;
    }

    /// <summary>
    /// Builds one plane per pair of vertical and horizontal locations, with the vertical index in
    /// the outer loop, and each plane keeps the grid plane's orientation.
    /// </summary>
    public static List<Plane> PlanesAtGrid(this OrthogonalGridOutputDTO orthogonalGrid)
    {
        var planes = new List<Plane>();
        var verticalPoints = SpacingGroupsToLocations(orthogonalGrid.VerticalSpacingGroups);
        var horizontalPoints = SpacingGroupsToLocations(orthogonalGrid.HorizontalSpacingGroups);
        for (int i = 0; i < verticalPoints.Count; i++)
        {
            for (int j = 0; j < horizontalPoints.Count; j++)
            {
                Plane plane = new Plane(orthogonalGrid.Plane);
                var vec = orthogonalGrid.Plane.XAxis * verticalPoints[i] + orthogonalGrid.Plane.YAxis * horizontalPoints[j];
                plane.Translate(vec);
                planes.Add(plane);
            }
        }
        return planes;
    }

    /// <summary>
    /// Places a plane at the first intersection, found with tolerance 1, of each horizontal with
    /// each vertical curve, oriented like the grid plane. The grid's spacing groups are not used
    /// here.
    /// </summary>
    public static List<Plane> PlanesAtGridCurves(this OrthogonalGridOutputDTO orthogonalGrid, List<Curve> horizontals, List<Curve> verticals)
    {
        var planes = new List<Plane>();
        foreach (var horizontal in horizontals)
        {
            foreach (var vertical in verticals)
            {
                var inters = Intersection.CurveCurve(horizontal, vertical, 1, 1);
                var pp = new Plane(horizontal.PointAt(inters.First().ParameterA), orthogonalGrid.Plane.XAxis, orthogonalGrid.Plane.YAxis);
                planes.Add(pp);
            }
        }
        return planes;
    }

    /// <summary>
    /// Same intersection planes as PlanesAtGrid, kept only when the origin lies inside or on the
    /// rectangle.
    /// </summary>
    public static List<Plane> PlanesAtGrid(this OrthogonalGridOutputDTO orthogonalGrid, Rectangle3d rec)
    {
        var planes = new List<Plane>();
        var verticalPoints = SpacingGroupsToLocations(orthogonalGrid.VerticalSpacingGroups);
        var horizontalPoints = SpacingGroupsToLocations(orthogonalGrid.HorizontalSpacingGroups);
        for (int i = 0; i < verticalPoints.Count; i++)
        {
            for (int j = 0; j < horizontalPoints.Count; j++)
            {
                Plane plane = new Plane(orthogonalGrid.Plane);
                var vec = orthogonalGrid.Plane.XAxis * verticalPoints[i] + orthogonalGrid.Plane.YAxis * horizontalPoints[j];
                plane.Translate(vec);
                // Containment is tested in world XY with tolerance 1, so an origin on the
                // rectangle's edge is kept as Coincident.
                var con = rec.ToPolyline().ToPolylineCurve().Contains(plane.Origin, Plane.WorldXY, 1);
                if(con== PointContainment.Inside||con== PointContainment.Coincident)
                {
                    planes.Add(plane);
                }
                
            }
        }
        return planes;
    }
}

/*
 * Extension helpers over a wall output that build construction planes on the nearer border or on a
 * shifted copy of the right border, a unit vector across the wall, a check that connected walls
 * run parallel, and on-screen length dimensions around the cursor while a point is picked.
 * DynamicLocate uses PlaneAtBorder to choose and orient the border it dimensions. IsMove looks up
 * neighbouring walls in the shared Workspace shape list. DynamicInputs is static state shared by
 * all callers, and CloseInput closes and empties its slots.
 */
using System;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Extensions;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Peldatro.Geometry;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Serilog;

namespace Peldatro.Plugin.Sketch.Extensions;

public static class WallBaseExtensions
{
    /// <summary>
    /// Picks the border whose closest point is nearer to point, with ties going to the right
    /// border, and returns a plane at ClosestFiftyPoint on it. For the left border X is the unit
    /// tangent and Y is that tangent turned +90° about Z. For the right border Y is the tangent
    /// turned −90° and X is the tangent reversed. With a horizontal tangent (1,0,0) the right plane
    /// has X (−1,0,0) and Y (0,−1,0), so the normal is +Z in both cases.
    /// </summary>
    public static Plane PlaneAtBorder(this WallBaseOutputDto wallBaseOutput, Point3d point, out Curve border)
    {
        var leftBorder = wallBaseOutput.LeftBorder;
        var rightBorder = wallBaseOutput.RightBorder;
        leftBorder.ClosestPoint(point, out var leftParam);
        rightBorder.ClosestPoint(point, out var rightParam);
        var left = leftBorder.PointAt(leftParam);
        var right = rightBorder.PointAt(rightParam);
        Vector3d tangent;
        bool atLeft;
        Point3d pt;
        if ((point - left).Length < (point - right).Length)
        {
            tangent = leftBorder.TangentAt(leftParam);
            tangent.Unitize();
            atLeft = true;
            pt = leftBorder.ClosestFiftyPoint(point);
            border = leftBorder;
        }
        else
        {
            tangent = rightBorder.TangentAt(rightParam);
            tangent.Unitize();
            atLeft = false;
            pt = rightBorder.ClosestFiftyPoint(point);
            border = rightBorder;
        }
        var v = tangent;
        if (atLeft)
        {
            v.Unitize();
            v.Rotate(Math.PI / 2, Vector3d.ZAxis);
            return new Plane(pt, tangent, v);
        }
        else
        {
            v.Unitize();
            v.Rotate(-Math.PI / 2, Vector3d.ZAxis);
            // Two −90° turns of the tangent give the reversed tangent, which keeps the
            // right-border frame right-handed.
            var v1 = new Vector3d(v);
            v1.Rotate(-Math.PI / 2, Vector3d.ZAxis);

            return new Plane(pt, v1, v);
        }
    }

    /// <summary>
    /// Chooses the border and builds the plane exactly as the overload above, and also reports
    /// which side won and the unit tangent at the closest point. That tangent is not reversed for
    /// the right border, even though the returned plane's X axis is.
    /// </summary>
    public static Plane PlaneAtBorder(this WallBaseOutputDto wallBaseOutput, Point3d point, out Curve border,
        out bool atLeft, out Vector3d tangentV)
    {
        var leftBorder = wallBaseOutput.LeftBorder;
        var rightBorder = wallBaseOutput.RightBorder;
        leftBorder.ClosestPoint(point, out var leftParam);
        rightBorder.ClosestPoint(point, out var rightParam);
        var left = leftBorder.PointAt(leftParam);
        var right = rightBorder.PointAt(rightParam);
        Point3d pt;
        if ((point - left).Length < (point - right).Length)
        {
            tangentV = leftBorder.TangentAt(leftParam);
            tangentV.Unitize();
            atLeft = true;
            pt = leftBorder.ClosestFiftyPoint(point);
            border = leftBorder;
        }
        else
        {
            tangentV = rightBorder.TangentAt(rightParam);
            tangentV.Unitize();
            atLeft = false;
            pt = rightBorder.ClosestFiftyPoint(point);
            border = rightBorder;
        }

        var v = tangentV;
        if (atLeft)
        {
            v.Unitize();
            v.Rotate(Math.PI / 2, Vector3d.ZAxis);
            return new Plane(pt, tangentV, v);
        }
        else
        {
            v.Unitize();
            v.Rotate(-Math.PI / 2, Vector3d.ZAxis);
            var v1 = new Vector3d(v);
            v1.Rotate(-Math.PI / 2, Vector3d.ZAxis);

            return new Plane(pt, v1, v);
        }
    }

    /// <summary>
    /// Works on an offset copy of the right border rather than on the border itself. With LeftWidth
    /// 100 and RightWidth 150 the width is 250, so the copy is offset by −125 in WorldXY with
    /// tolerance 1, and only the first resulting curve is used.
    /// </summary>
    public static Plane PlaneAtCenterCurve(this WallBaseOutputDto wallBaseOutputDto, Point3d point)
    {
        var width = wallBaseOutputDto.LeftWidth + wallBaseOutputDto.RightWidth;

        var rightBorder = wallBaseOutputDto.RightBorder.DuplicateCurve();
        rightBorder = rightBorder.Offset(Plane.WorldXY, -width / 2, 1, CurveOffsetCornerStyle.None)[0];
        var pt = rightBorder.ClosestFiftyPoint(point);
        // The parameter is taken from the snapped pt rather than from point, so the tangent and
        // the plane origin both belong to the snapped location.
        rightBorder.ClosestPoint(pt, out var rightParam);

        var tangent = rightBorder.TangentAt(rightParam);
        var v = new Vector3d(tangent);
        // The else branch reverses X in the same way as the right-border case of PlaneAtBorder.
        if (point.AtLeft(rightBorder))
            v.Rotate(Math.PI / 2, Vector3d.ZAxis);
        else
        {
            v.Rotate(-Math.PI / 2, Vector3d.ZAxis);
            tangent = new Vector3d(v);
            tangent.Rotate(-Math.PI / 2, Vector3d.ZAxis);
        }

        return new Plane(rightBorder.PointAt(rightParam), tangent, v);
    }

    /// <summary>
    /// Returns the unit direction from the midpoint of the opposite border to its closest point on
    /// the requested border. left=true measures from the right border's midpoint toward the left
    /// border.
    /// </summary>
    public static Vector3d OffsetVector(this WallBaseOutputDto wallBaseOutputDto, bool left)
    {
        if (left)
        {
            var mid = wallBaseOutputDto.RightBorder.MidPoint();
            wallBaseOutputDto.LeftBorder.ClosestPoint(mid, out var t);
            var v = wallBaseOutputDto.LeftBorder.PointAt(t) - mid;
            v.Unitize();
            return v;
        }
        else
        {
            var mid = wallBaseOutputDto.LeftBorder.MidPoint();
            wallBaseOutputDto.RightBorder.ClosestPoint(mid, out var t);
            var v = wallBaseOutputDto.RightBorder.PointAt(t) - mid;
            v.Unitize();
            return v;
        }
    }

    /// <summary>
    /// Gathers the start tangents of the base curves of up to four connected walls; an id of 0
    /// means no wall on that side. With no neighbours the result is true and vector is the zero
    /// vector.
    /// </summary>
    public static bool IsMove(this WallBaseOutputDto output, out Vector3d vector)
    {
        try
        {
            var tangents = new List<Vector3d>();
            if (output.ALeftId != 0)
            {
                var wallOutput =
                    Workspace.Instance.Shapes.First(x => x.Id == output.ALeftId) as WallBaseOutputDto;
                tangents.Add(wallOutput.BaseCurve.TangentAtStart);
            }

            if (output.BLeftId != 0)
            {
                var wallOutput =
                    Workspace.Instance.Shapes.First(x => x.Id == output.BLeftId) as WallBaseOutputDto;
                tangents.Add(wallOutput.BaseCurve.TangentAtStart);
            }

            if (output.ARightId != 0)
            {
                var wallOutput =
                    Workspace.Instance.Shapes.First(x => x.Id == output.ARightId) as WallBaseOutputDto;
                tangents.Add(wallOutput.BaseCurve.TangentAtStart);
            }

            if (output.BRightId != 0)
            {
                var wallOutput =
                    Workspace.Instance.Shapes.First(x => x.Id == output.BRightId) as WallBaseOutputDto;
                tangents.Add(wallOutput.BaseCurve.TangentAtStart);
            }

            var isMove = IsAllParallel(tangents);

            // The vector follows the order ALeft, BLeft, ARight, BRight, so it comes from the
            // first connected wall that is present.
            vector = tangents.FirstOrDefault();
            return isMove;
        }
        catch (Exception e)
        {
            Log.Error(e.ToString());
            vector = new Vector3d();
            return false;
        }
    }

    private static bool IsAllParallel(IEnumerable<Vector3d> vectors)
    {
        foreach (var vector1 in vectors)
        {
            foreach (var vector2 in vectors)
            {
                // Exactly equal vectors, including each vector compared with itself, are skipped.
                // IsParallelTo returns 0 only when a pair is neither parallel nor antiparallel, so
                // walls running in opposite directions still count as parallel.
                if (vector1 != vector2)
                {
                    var t = vector1.IsParallelTo(vector2, PeldatroGeometryDoc.AngleTolerance);
                    if (t == 0)
                        return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Three shared slots filled by callers; CloseInput closes every non-null entry and resets it
    /// to null.
    /// </summary>
    public static DynamicInput[] DynamicInputs = new DynamicInput[3];

    public static void CloseInput()
    {
        for (int i = 0; i < DynamicInputs.Count(); i++)
        {
            if (DynamicInputs[i] != null)
            {
                DynamicInputs[i].Close();
                DynamicInputs[i] = null;
            }
        }
    }

    /// <summary>
    /// DynamicLocate with the border dimensioned on both sides of the cursor.
    /// </summary>
    public static Point3d DynamicLocate(this WallBaseOutputDto wall, GetPointDrawEventArgs e, MouseLocateDirectionType direction) => wall.DynamicLocate(e);

    /// <summary>
    /// Returns the origin point when the wall data is incomplete, when the closest-point search
    /// fails or when Split gives null. Otherwise it returns the point on the shifted copy, not on
    /// the border itself.
    /// </summary>
    public static Point3d DynamicLocate(this WallBaseOutputDto wall, GetPointDrawEventArgs e, int width = 0)
    {
        if (wall?.LeftBorder == null || wall.RightBorder == null || wall.BaseCurve == null || !wall.BaseCurve.IsValid)
        {
            return new Point3d();
        }

        var plane = wall.PlaneAtBorder(e.CurrentPoint, out var borderCurve);
        borderCurve = borderCurve.DuplicateCurve();
        // The copy is moved 300 units along the plane's Y axis so the dimensions are drawn beside
        // the border rather than on it.
        borderCurve.Translate(plane.YAxis * 300);
        if (!borderCurve.ClosestPoint(plane.Origin, out var param))
        {
            return new Point3d();
        }

        var pt = borderCurve.PointAt(param);
        Curve[] curves;
        // Within 1 unit of either end, no split is made and the whole shifted border is
        // dimensioned as one piece.
        if (pt.EpsilonEquals(borderCurve.PointAtStart, 1) || pt.EpsilonEquals(borderCurve.PointAtEnd, 1))
        {
            curves = new[] { borderCurve };
        }
        else if (width > 0)
        {
            // width is an int, so width 301 gives offsets of −150 and 150, leaving a gap of 300
            // between the two split points.
            var p1 = pt.MoveBy(borderCurve, -width / 2);
            var p2 = pt.MoveBy(borderCurve, width / 2);
            borderCurve.ClosestPoint(p1, out var x);
            borderCurve.ClosestPoint(p2, out var y);
            curves = borderCurve.Split(new[] { x, y });
        }
        else
        {
            curves = borderCurve.Split(param);
        }

        if (curves == null)
        {
            return new Point3d();
        }

        // Each piece gets two arrows that run from 200 units either side of its midpoint out to
        // its ends, and its rounded length is drawn as text of height 100 at the midpoint.
        for (int j = 0; j < curves.Count(); j++)
        {
            var curve = curves[j];
            var m = curve.MidPoint();
            var l1 = m.MoveBy(curve, -200);
            var l2 = m.MoveBy(curve, 200);
            e.Display.DrawArrow(new Line(l1, curve.PointAtStart), Color.LightGray);
            e.Display.DrawArrow(new Line(l2, curve.PointAtEnd), Color.LightGray);
            e.Display.Draw3dText(Math.Round(curve.GetLength()).ToString(), Color.LightGray, new Plane(m, plane.Normal),
                100, null, false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
        }

        return pt;
    }
}

/// <summary>
/// Which pieces of a wall's border DynamicLocate dimensions around the cursor.
/// </summary>
public enum MouseLocateDirectionType
{
    /// <summary>
    /// This is the only member, so a direction argument can take just this value.
    /// </summary>
    Both,
}

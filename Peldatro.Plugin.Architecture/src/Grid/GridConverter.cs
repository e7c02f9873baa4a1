/*
 * Turns a set of lines into an orthogonal grid. A sieve splits the lines into index sets of
 * mutually orthogonal lines, and the pair with the most lines is kept. Each side is then oriented
 * and sorted, so element zero is the lowest horizontal line and the leftmost vertical line.
 * GetGridOrigin builds on GetUnifyLines and intersects those two first lines.
 * ConvertToOrthogonalothGrid repeats the same selection inline, then also reports the used line
 * indices, a grid plane and each line's rounded offset within that plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Geometry;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid;

internal class GridConverter
{
    /// <summary>
    /// 图形库均分轴网该方法不能获取垂直轴网，继续写个方法获取垂直轴网
    /// </summary>
    /// <param name="inputLines"></param>
    /// <returns></returns>
    public static (List<Line>?, List<Line>?) GetUnifyLines(List<Line> inputLines)
    {
        // The sieve's index sets point into this list, which is why it is used below to look the
        // lines up.
        var lines = new List<Line>();
        foreach (var line in inputLines)
        {
            lines.Add(line);
        }

        var sieveResults = SieveOperation.SieveMutuallyOrthogonalSets(lines);

        if (sieveResults.Count == 0) return (null, null);

        // 自己实现找最大项，代码比较简洁
        var maxCount = sieveResults.Max(x => x.Item1.Count + x.Item2.Count);
        // Ties are settled by sieve order: FirstOrDefault keeps the earliest result whose two sets
        // reach the largest total, so totals 5, 7, 7 pick the second result.
        var bestResult = sieveResults.Where(x => x.Item1.Count + x.Item2.Count == maxCount).FirstOrDefault();

        // A grid needs at least two lines in each direction; sets of 3 and 1 lines give no grid.
        if (bestResult.Item1.Count <= 1 || bestResult.Item2.Count <= 1)
        {
            return (null, null);
        }

        var horizontalLines = new List<Line>();
        var verticalLines = new List<Line>();

        foreach (var index in bestResult.Item1)
        {
            horizontalLines.Add(lines[index]);
        }

        foreach (var index in bestResult.Item2)
        {
            verticalLines.Add(lines[index]);
        }

        // Lines are first oriented along X, then ordered by position along Y, so horizontalLines[0] is the
        // lowest horizontal line.
        horizontalLines.UnifyDirection(Vector3d.XAxis);
        OrderingOperation.SortLines(ref horizontalLines, Vector3d.YAxis);

        // Vertical lines are oriented along Y and ordered along X, so verticalLines[0] is the leftmost
        // one.
        verticalLines.UnifyDirection(Vector3d.YAxis);
        OrderingOperation.SortLines(ref verticalLines, Vector3d.XAxis);

        return (horizontalLines, verticalLines);
    }

    public static Point3d? GetGridOrigin(List<Line> inputLines)
    {
        var result = GetUnifyLines(inputLines);
        // GetUnifyLines returns nulls when fewer than two lines exist per direction; there is no
        // origin then.
        if (result.Item1 == null || result.Item2 == null) return null;
        // This overload works on the infinite lines, so the lowest horizontal and leftmost
        // vertical line meet even where their segments stop short; t1 is the parameter on the
        // horizontal line.
        Intersection.LineLine(result.Item1![0], result.Item2![0], out double t1, out double t2);
        return result.Item1[0].PointAt(t1);
    }

    /// <summary>
    /// 将图形库的正交轴网转换为画布上的正交轴网
    /// </summary>
    /// <param name="lineCurves"></param>
    /// <param name="plane">坐标系</param>
    /// <param name="verticalLocations">垂直线段</param>
    /// <param name="horizontalLocations">水平线段</param>
    /// <param name="removeLines">要移除的线</param>
    public static (bool, string) ConvertToOrthogonalothGrid(List<LineCurve> lineCurves, bool exists,
        out Plane plane, out List<int> verticalLocations, out List<int> horizontalLocations, out List<int> removeLines)
    {
        // All out parameters are set first, so every early return hands back empty lists and a
        // world XY plane.
        verticalLocations = new List<int>();
        horizontalLocations = new List<int>();
        plane = new Plane(new Point3d(0.0, 0.0, 0.0), Vector3d.XAxis, Vector3d.YAxis);
        removeLines = new List<int>();
        var lines = new List<Line>();
        foreach (var lineCurve in lineCurves)
        {
            lines.Add(lineCurve.Line);
        }

        var sieveResults = SieveOperation.SieveMutuallyOrthogonalSets(lines);

        if (sieveResults.Count == 0)
        {
            return (false, "没有相互垂直的线");
        }

        // 自己实现找最大项，代码比较简洁
        var maxCount = sieveResults.Max(x => x.Item1.Count + x.Item2.Count);
        var bestResult = sieveResults.Where(x => x.Item1.Count + x.Item2.Count == maxCount).FirstOrDefault();

        if (bestResult.Item1.Count <= 1 || bestResult.Item2.Count <= 1)
        {
            return (false, "每个方向上至少需要两条线");
        }

        var horizontalLines = new List<Line>();
        var verticalLines = new List<Line>();

        foreach (var index in bestResult.Item1)
        {
            horizontalLines.Add(lines[index]);
            // removeLines lists every index that went into the grid, horizontal ones before
            // vertical ones, in sieve order.
            removeLines.Add(index);
        }

        foreach (var index in bestResult.Item2)
        {
            verticalLines.Add(lines[index]);
            removeLines.Add(index);
        }

        horizontalLines.UnifyDirection(Vector3d.XAxis);
        OrderingOperation.SortLines(ref horizontalLines, Vector3d.YAxis);

        verticalLines.UnifyDirection(Vector3d.YAxis);
        OrderingOperation.SortLines(ref verticalLines, Vector3d.XAxis);
        Intersection.LineLine(horizontalLines[0], verticalLines[0], out double t1, out double t2);

        var origin = horizontalLines[0].PointAt(t1);
        var verticalDir = horizontalLines[0].Direction;
        var horiztalDir = verticalLines[0].Direction;
        // With exists set, the plane sits at the lowest-left intersection, with its X direction
        // along the first horizontal line and its Y direction from the first vertical line;
        // otherwise it is world XY and the locations below are plain world coordinates.
        plane = exists ? new Plane(origin, verticalDir, horiztalDir) : new Plane(Plane.WorldXY);


        //获取所有线组
        foreach (var line in horizontalLines)
        {
            // ClosestParameter expresses the start point in plane coordinates: v is a horizontal
            // line's offset along the plane's Y axis, and u is a vertical line's offset along X. A
            // start at v = 2999.9996 is stored as 3000.
            plane.ClosestParameter(line.From, out var u1, out var v1);
            //这里原来的精度是向下，后来发现有很多微小的问题，就改成了四舍五入
            horizontalLocations.Add((int)Math.Round(v1));
        }

        foreach (var line in verticalLines)
        {
            plane.ClosestParameter(line.From, out var u2, out var v2);
            verticalLocations.Add((int)Math.Round(u2));
        }


        return (true, "");
    }
}

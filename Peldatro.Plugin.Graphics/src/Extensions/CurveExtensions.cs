/*
 * Snaps a point to a curve position lying a whole multiple of 50 along the curve, counted from
 * whichever end is nearer the point.
 */
using System.Collections.Generic;
using System.Linq;
using Peldatro.Geometry;
using Rhino.Geometry;

namespace Peldatro.Plugin.Graphics.Extensions;

public static class CurveExtensions
{
    /// <summary>
    ///     离curve  start看 每50一个点
    /// </summary>
    /// <param name="curve"></param>
    /// <returns></returns>
    private static List<Point3d> GetPoints(Curve curve, bool start)
    {
        double step = 50;
        var length = curve.GetLength();
        var points = new List<Point3d>();
        // Takes arc-length samples every 50: a 120-long curve gives 0, 50 and 100 from the start,
        // or 120, 70 and 20 from the end.
        if (start)
        {
            for (var i = 0d; i < length; i += step) points.Add(curve.PointAtLength(i));
        }
        else
        {
            for (var i = length; i > 0; i -= step) points.Add(curve.PointAtLength(i));
        }


        return points;
    }

    public static Point3d ClosestFiftyPoint(this Curve curve, Point3d currPoint)
    {
        var start = curve.PointAtStart;
        var end = curve.PointAtEnd;

        var startPoints = GetPoints(curve, false);
        var endPoints = GetPoints(curve, true);
        // When the start is farther away, snapping counts from the end. A zero-length curve yields
        // the default origin.
        if (start.DistanceTo(currPoint) > end.DistanceTo(currPoint))
            return startPoints.OrderBy(x => x.DistanceTo(currPoint)).FirstOrDefault();

        return endPoints.OrderBy(x => x.DistanceTo(currPoint)).FirstOrDefault();
    }
}

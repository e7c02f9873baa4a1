// Stand-in for the RhinoCommon curve members that Rhino3dm lacks (see README.md, "Stand-ins"),
// computed on the curves' polyline forms; region booleans and offsets go through Clipper2.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Rhino.Geometry
{
    public static class CurveStandIn
    {
        extension(Curve curve)
        {
            public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
            {
                if (!curve.IsClosed)
                {
                    return PointContainment.Unset;
                }

                var points = Polygons.Sample(curve).Points;
                for (var i = 1; i < points.Count; i++)
                {
                    var onPlane = plane.ClosestPoint(testPoint);
                    var segment = new Line(plane.ClosestPoint(points[i - 1]), plane.ClosestPoint(points[i]));
                    if (segment.DistanceTo(onPlane, true) <= tolerance)
                    {
                        return PointContainment.Coincident;
                    }
                }

                plane.ClosestParameter(testPoint, out var u, out var v);
                var inside = Clipper.PointInPolygon(new PointD(u, v), Polygons.ToPath(points, plane), Polygons.Precision);
                return inside == PointInPolygonResult.IsInside ? PointContainment.Inside : PointContainment.Outside;
            }

            public PointContainment Contains(Point3d testPoint, Plane plane) => curve.Contains(testPoint, plane, 0.001);

            /// <summary>
            /// The curve parameter at the normalized arc length s (0 to 1).
            /// </summary>
            public bool NormalizedLengthParameter(double s, out double t)
            {
                // Length and position are measured along the polyline form, with the parameter
                // interpolated within a chord, so the result is exact only for lines and
                // polylines. RhinoCommon uses the curve's true arc length.
                var (points, parameters) = Polygons.Sample(curve);
                var target = Polygons.Length(curve) * s;
                for (var i = 1; i < points.Count; i++)
                {
                    var length = points[i - 1].DistanceTo(points[i]);
                    if (target <= length || i == points.Count - 1)
                    {
                        var f = length > 0 ? Math.Min(1, target / length) : 0;
                        t = parameters[i - 1] + (parameters[i] - parameters[i - 1]) * f;
                        return s >= 0 && s <= 1;
                    }

                    target -= length;
                }

                t = curve.Domain.T0;
                return false;
            }

            /// <summary>
            /// Offsets the curve in the plane to its right (seen along the plane's normal) for a
            /// positive distance: outwards for a counter-clockwise closed curve.
            /// </summary>
            public Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
            {
                var path = Polygons.ToPath(curve, plane);
                if (curve.IsClosed)
                {
                    // The tolerance is ignored, and only Round keeps its style: every other corner
                    // style becomes a mitred corner, unlike RhinoCommon, which honours each style.
                    var join = cornerStyle == CurveOffsetCornerStyle.Round ? JoinType.Round : JoinType.Miter;
                    var sign = Clipper.Area(path) > 0 ? 1 : -1;
                    var result = Clipper.InflatePaths(new PathsD { path }, distance * sign, join, EndType.Polygon, 100, Polygons.Precision);
                    return result.Select(p => (Curve)Polygons.ToCurve(Clipper.Area(p) * sign > 0 ? p : Reversed(p), plane)).ToArray();
                }

                // An open curve is offset chord by chord, with neighbouring chords met at sharp
                // corners whatever cornerStyle says, and the result is always a polyline.
                var lines = new List<(PointD From, PointD To)>();
                for (var i = 1; i < path.Count; i++)
                {
                    var dx = path[i].x - path[i - 1].x;
                    var dy = path[i].y - path[i - 1].y;
                    var length = Math.Sqrt(dx * dx + dy * dy);
                    if (length < 1e-12)
                    {
                        continue;
                    }

                    var nx = dy / length * distance;
                    var ny = -dx / length * distance;
                    lines.Add((new PointD(path[i - 1].x + nx, path[i - 1].y + ny), new PointD(path[i].x + nx, path[i].y + ny)));
                }

                if (lines.Count == 0)
                {
                    return Array.Empty<Curve>();
                }

                var offset = new PathD { lines[0].From };
                for (var i = 1; i < lines.Count; i++)
                {
                    offset.Add(Meet(lines[i - 1], lines[i]));
                }

                offset.Add(lines[lines.Count - 1].To);
                return new Curve[] { Polygons.ToCurve(offset, plane, false) };
            }

            // The curve booleans ignore the tolerance and work on polyline forms, so curved
            // outlines come back as polylines, unlike RhinoCommon's, which keep the curves.
            public static Curve[] CreateBooleanUnion(IEnumerable<Curve> curves, double tolerance)
            {
                return Regions(curves, Array.Empty<Curve>(), ClipType.Union);
            }

            public static Curve[] CreateBooleanDifference(Curve curveA, Curve curveB, double tolerance)
            {
                return Regions(new[] { curveA }, new[] { curveB }, ClipType.Difference);
            }

            public static Curve[] CreateBooleanDifference(Curve curveA, IEnumerable<Curve> subtractors, double tolerance)
            {
                return Regions(new[] { curveA }, subtractors, ClipType.Difference);
            }

            public static Curve[] CreateBooleanIntersection(Curve curveA, Curve curveB, double tolerance)
            {
                return Regions(new[] { curveA }, new[] { curveB }, ClipType.Intersection);
            }
        }

        /// <summary>
        /// The outlines of a boolean of the closed curves' regions, in the plane of the curves.
        /// </summary>
        internal static Curve[] Regions(IEnumerable<Curve> a, IEnumerable<Curve> b, ClipType operation)
        {
            var plane = Polygons.PlaneOf(a.Concat(b));
            var subject = Clipper.Union(Polygons.ToPaths(a, plane), FillRule.NonZero);
            var clip = Clipper.Union(Polygons.ToPaths(b, plane), FillRule.NonZero);
            var result = operation switch
            {
                ClipType.Union => subject,
                ClipType.Difference => Clipper.Difference(subject, clip, FillRule.NonZero, Polygons.Precision),
                _ => Clipper.Intersect(subject, clip, FillRule.NonZero, Polygons.Precision)
            };
            return result.Select(p => (Curve)Polygons.ToCurve(p, plane)).ToArray();
        }

        private static PathD Reversed(PathD path)
        {
            var copy = new PathD(path);
            copy.Reverse();
            return copy;
        }

        private static PointD Meet((PointD From, PointD To) a, (PointD From, PointD To) b)
        {
            var d1x = a.To.x - a.From.x;
            var d1y = a.To.y - a.From.y;
            var d2x = b.To.x - b.From.x;
            var d2y = b.To.y - b.From.y;
            var cross = d1x * d2y - d1y * d2x;
            if (Math.Abs(cross) < 1e-12)
            {
                return a.To;
            }

            var s = ((b.From.x - a.From.x) * d2y - (b.From.y - a.From.y) * d2x) / cross;
            return new PointD(a.From.x + d1x * s, a.From.y + d1y * s);
        }
    }
}

// Stand-in for RhinoCommon's geometry kernel (see README.md, "Stand-ins"): plain polygon work on
// the polyline form of curves and the triangles of planar or ruled brep faces. Region booleans,
// offsets and triangulation are handed on to Clipper2.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Rhino.Geometry
{
    internal static class Polygons
    {
        internal const int Precision = 6;

        /// <summary>
        /// The curve's vertices and their curve parameters: exact for lines and polylines, 64 samples a
        /// span for other curves.
        /// </summary>
        internal static (List<Point3d> Points, List<double> Parameters) Sample(Curve curve)
        {
            if (curve.TryGetPolyline(out Polyline polyline, out double[] parameters))
            {
                return (polyline.ToList(), parameters.ToList());
            }

            var points = new List<Point3d>();
            var ts = new List<double>();
            var spans = Math.Max(1, curve.SpanCount);
            var count = spans * 64;
            for (var i = 0; i <= count; i++)
            {
                var t = curve.Domain.ParameterAt((double)i / count);
                ts.Add(t);
                points.Add(curve.PointAt(t));
            }

            return (points, ts);
        }

        internal static double Length(Curve curve)
        {
            var points = Sample(curve).Points;
            var length = 0.0;
            for (var i = 1; i < points.Count; i++)
            {
                length += points[i - 1].DistanceTo(points[i]);
            }

            return length;
        }

        /// <summary>
        /// The plane the curves lie in; curves in a horizontal plane get the world XY orientation.
        /// </summary>
        internal static Plane PlaneOf(IEnumerable<Curve> curves)
        {
            foreach (var curve in curves)
            {
                if (curve.TryGetPlane(out var plane))
                {
                    if (plane.Normal.IsParallelTo(Vector3d.ZAxis) != 0)
                    {
                        return new Plane(new Point3d(0, 0, plane.Origin.Z), Vector3d.ZAxis);
                    }

                    return plane;
                }
            }

            var first = curves.FirstOrDefault();
            return first == null ? Plane.WorldXY : new Plane(new Point3d(0, 0, first.PointAtStart.Z), Vector3d.ZAxis);
        }

        internal static PathD ToPath(IEnumerable<Point3d> points, Plane plane)
        {
            var path = new PathD();
            foreach (var point in points)
            {
                plane.ClosestParameter(point, out var u, out var v);
                path.Add(new PointD(u, v));
            }

            if (path.Count > 1 && Math.Abs(path[0].x - path[path.Count - 1].x) < 1e-9 && Math.Abs(path[0].y - path[path.Count - 1].y) < 1e-9)
            {
                path.RemoveAt(path.Count - 1);
            }

            return path;
        }

        internal static PathD ToPath(Curve curve, Plane plane) => ToPath(Sample(curve).Points, plane);

        internal static PathsD ToPaths(IEnumerable<Curve> curves, Plane plane)
        {
            var paths = new PathsD();
            foreach (var curve in curves)
            {
                paths.Add(ToPath(curve, plane));
            }

            return paths;
        }

        internal static PolylineCurve ToCurve(PathD path, Plane plane, bool closed = true)
        {
            var polyline = new Polyline(path.Select(p => plane.PointAt(p.x, p.y)));
            if (closed && polyline.Count > 0)
            {
                polyline.Add(polyline[0]);
            }

            return polyline.ToPolylineCurve();
        }

        /// <summary>
        /// The regions of a Clipper result: each outer boundary with the holes that lie in it.
        /// </summary>
        internal static List<List<PathD>> Regions(PathsD paths)
        {
            var outers = paths.Where(p => Clipper.Area(p) > 0).OrderBy(p => Clipper.Area(p)).ToList();
            var regions = outers.Select(o => new List<PathD> { o }).ToList();
            foreach (var hole in paths.Where(p => Clipper.Area(p) < 0))
            {
                var owner = regions.FirstOrDefault(r => Clipper.PointInPolygon(hole[0], r[0], Precision) != PointInPolygonResult.IsOutside);
                owner?.Add(hole);
            }

            return regions;
        }

        /// <summary>
        /// The area that the faces of the breps cover in the plane (holes of each face kept).
        /// </summary>
        internal static PathsD Shadow(IEnumerable<Brep> breps, Plane plane)
        {
            var result = new PathsD();
            foreach (var brep in breps)
            {
                foreach (var face in brep.Faces)
                {
                    var outer = new PathsD();
                    var inner = new PathsD();
                    foreach (var loop in face.Loops)
                    {
                        var path = ToPath(loop.To3dCurve(), plane);
                        (loop.LoopType == BrepLoopType.Outer ? outer : inner).Add(path);
                    }

                    var region = Clipper.Difference(Clipper.Union(outer, FillRule.NonZero), inner, FillRule.NonZero, Precision);
                    result = Clipper.Union(result, region, FillRule.NonZero, Precision);
                }
            }

            return result;
        }

        /// <summary>
        /// Planar breps, one a region, from a Clipper result in the plane.
        /// </summary>
        internal static Brep[] ToBreps(PathsD paths, Plane plane)
        {
            return Regions(paths).Select(r => ToBrep(r.Select(p => (Curve)ToCurve(p, plane)).ToList(), plane)).Where(b => b != null).ToArray();
        }

        /// <summary>
        /// A planar face bounded by the first curve, with the others as its holes.
        /// </summary>
        internal static Brep ToBrep(List<Curve> loops, Plane plane)
        {
            var brep = Brep.CreateTrimmedPlane(plane, loops[0]);
            foreach (var hole in loops.Skip(1))
            {
                brep?.Loops.AddPlanarFaceLoop(0, BrepLoopType.Inner, new[] { hole });
            }

            return brep;
        }

        /// <summary>
        /// Turns each face of a closed shell outwards: a ray from a face along its normal leaves the
        /// shell when it crosses the other faces an even number of times.
        /// </summary>
        internal static void OrientOutward(Brep brep)
        {
            var faces = brep.Faces.Select(Triangles).ToList();
            for (var i = 0; i < faces.Count; i++)
            {
                var largest = faces[i].OrderByDescending(t => Vector3d.CrossProduct(t[1] - t[0], t[2] - t[0]).Length).FirstOrDefault();
                if (largest == null)
                {
                    continue;
                }

                var normal = Vector3d.CrossProduct(largest[1] - largest[0], largest[2] - largest[0]);
                normal.Unitize();
                // Weights off the medians, so that the ray misses the diagonals of a symmetric shell.
                var origin = largest[0] * 0.47 + largest[1] * 0.31 + largest[2] * 0.22 + normal * 1e-6;
                var crossings = faces.SelectMany(f => f).Count(t => Hits(origin, normal, t));
                if (crossings % 2 == 1)
                {
                    brep.Faces[i].OrientationIsReversed = !brep.Faces[i].OrientationIsReversed;
                }
            }
        }

        private static bool Hits(Point3d origin, Vector3d direction, Point3d[] t)
        {
            var e1 = t[1] - t[0];
            var e2 = t[2] - t[0];
            var p = Vector3d.CrossProduct(direction, e2);
            var det = e1 * p;
            if (Math.Abs(det) < 1e-12)
            {
                return false;
            }

            var s = origin - t[0];
            var u = s * p / det;
            var q = Vector3d.CrossProduct(s, e1);
            var v = direction * q / det;
            return u >= 0 && v >= 0 && u + v <= 1 && e2 * q / det > 0;
        }

        /// <summary>
        /// The point of the triangle nearest p: its foot on the triangle's plane when that falls
        /// inside, else the nearest point of its sides.
        /// </summary>
        internal static Point3d ClosestPoint(Point3d[] t, Point3d p)
        {
            var normal = Vector3d.CrossProduct(t[1] - t[0], t[2] - t[0]);
            if (normal.Unitize())
            {
                var foot = p - normal * ((p - t[0]) * normal);
                if (Enumerable.Range(0, 3).All(i => Vector3d.CrossProduct(t[(i + 1) % 3] - t[i], foot - t[i]) * normal >= 0))
                {
                    return foot;
                }
            }

            return Enumerable.Range(0, 3).Select(i => new Line(t[i], t[(i + 1) % 3]).ClosestPoint(p, true)).OrderBy(c => c.DistanceTo(p)).First();
        }

        /// <summary>
        /// The triangles of the brep's faces, each wound so that its normal points out of the face.
        /// Planar faces are triangulated inside their loops, other faces on a grid of their spans.
        /// </summary>
        internal static List<Point3d[]> Triangles(Brep brep)
        {
            return brep.Faces.SelectMany(Triangles).ToList();
        }

        internal static List<Point3d[]> Triangles(BrepFace face)
        {
            var triangles = new List<Point3d[]>();
            {
                var u = face.Domain(0).Mid;
                var v = face.Domain(1).Mid;
                // A face's normal already takes its OrientationIsReversed into account.
                var normal = face.NormalAt(u, v);

                if (face.TryGetPlane(out var plane, 1e-6))
                {
                    if (plane.Normal * normal < 0)
                    {
                        plane.Flip();
                    }

                    var loops = new PathsD(face.Loops.Select(l => ToPath(l.To3dCurve(), plane)));
                    Clipper.Triangulate(loops, Precision, out var solution, true);
                    foreach (var t in solution)
                    {
                        var corners = t.Select(p => plane.PointAt(p.x, p.y)).ToArray();
                        if (Clipper.Area(t) < 0)
                        {
                            Array.Reverse(corners);
                        }

                        triangles.Add(corners);
                    }

                    return triangles;
                }

                var us = Grid(face, 0);
                var vs = Grid(face, 1);
                for (var i = 1; i < us.Count; i++)
                {
                    for (var j = 1; j < vs.Count; j++)
                    {
                        var a = face.PointAt(us[i - 1], vs[j - 1]);
                        var b = face.PointAt(us[i], vs[j - 1]);
                        var c = face.PointAt(us[i], vs[j]);
                        var d = face.PointAt(us[i - 1], vs[j]);
                        var n = face.NormalAt((us[i - 1] + us[i]) / 2, (vs[j - 1] + vs[j]) / 2);

                        var flip = Vector3d.CrossProduct(b - a, d - a) * n < 0;
                        triangles.Add(flip ? new[] { a, c, b } : new[] { a, b, c });
                        triangles.Add(flip ? new[] { a, d, c } : new[] { a, c, d });
                    }
                }
            }

            return triangles;
        }

        private static List<double> Grid(BrepFace face, int direction)
        {
            var spans = face.GetSpanVector(direction);
            var values = new List<double>();
            for (var i = 1; i < spans.Length; i++)
            {
                for (var k = 0; k < 4; k++)
                {
                    values.Add(spans[i - 1] + (spans[i] - spans[i - 1]) * k / 4);
                }
            }

            values.Add(spans[spans.Length - 1]);
            return values;
        }

        internal static double Volume(Brep brep)
        {
            var volume = 0.0;
            foreach (var t in Triangles(brep))
            {
                volume += (Vector3d)t[0] * Vector3d.CrossProduct((Vector3d)t[1], (Vector3d)t[2]);
            }

            return Math.Abs(volume / 6);
        }

        /// <summary>
        /// The outlines where the plane cuts the brep's faces.
        /// </summary>
        internal static List<Polyline> Section(Brep brep, Plane plane)
        {
            var segments = new List<Line>();
            foreach (var t in Triangles(brep))
            {
                var d = t.Select(p => plane.DistanceTo(p)).ToArray();
                var cuts = new List<Point3d>();
                for (var i = 0; i < 3; i++)
                {
                    var j = (i + 1) % 3;
                    if (d[i] > 0 != d[j] > 0)
                    {
                        cuts.Add(t[i] + (t[j] - t[i]) * (d[i] / (d[i] - d[j])));
                    }
                }

                if (cuts.Count == 2 && cuts[0].DistanceTo(cuts[1]) > 1e-9)
                {
                    segments.Add(new Line(cuts[0], cuts[1]));
                }
            }

            return Chain(segments);
        }

        private static List<Polyline> Chain(List<Line> segments)
        {
            var result = new List<Polyline>();
            while (segments.Count > 0)
            {
                var polyline = new Polyline { segments[0].From, segments[0].To };
                segments.RemoveAt(0);
                var grown = true;
                while (grown)
                {
                    grown = false;
                    for (var i = 0; i < segments.Count; i++)
                    {
                        var s = segments[i];
                        if (s.From.DistanceTo(polyline.Last) < 1e-6) polyline.Add(s.To);
                        else if (s.To.DistanceTo(polyline.Last) < 1e-6) polyline.Add(s.From);
                        else if (s.To.DistanceTo(polyline.First) < 1e-6) polyline.Insert(0, s.From);
                        else if (s.From.DistanceTo(polyline.First) < 1e-6) polyline.Insert(0, s.To);
                        else continue;
                        segments.RemoveAt(i);
                        grown = true;
                        break;
                    }
                }

                result.Add(polyline);
            }

            return result;
        }
    }
}

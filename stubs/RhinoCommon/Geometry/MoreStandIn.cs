// Stand-in for more RhinoCommon geometry members that Rhino3dm lacks (see README.md,
// "Stand-ins"): hatches from boundary curves, area properties, closest points, face merging and
// splitting, and the brep and surface intersections, worked out on polyline forms and face
// triangles (Clipper2 for the regions).
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using Peldatro;
using Rhino.Geometry.Intersect;

namespace Rhino.Geometry
{
    public class AreaMassProperties
    {
        private AreaMassProperties(double area, Point3d centroid)
        {
            Area = area;
            Centroid = centroid;
        }

        public double Area { get; }

        public Point3d Centroid { get; }

        public static AreaMassProperties Compute(Curve closedPlanarCurve) => Compute(closedPlanarCurve, 0.001);

        /// <summary>
        /// The area inside a closed planar curve; null for an open one.
        /// </summary>
        public static AreaMassProperties Compute(Curve closedPlanarCurve, double planarTolerance)
        {
            // The planarTolerance argument is ignored, and area and centroid come from the
            // polyline form by the shoelace sums, so they are exact only for polygons. RhinoCommon
            // integrates the curve itself.
            if (closedPlanarCurve == null || !closedPlanarCurve.IsClosed)
            {
                return null;
            }

            var plane = Polygons.PlaneOf(new[] { closedPlanarCurve });
            var path = Polygons.ToPath(closedPlanarCurve, plane);
            double cx = 0, cy = 0, twiceArea = 0;
            for (var i = 0; i < path.Count; i++)
            {
                var p = path[i];
                var q = path[(i + 1) % path.Count];
                var cross = p.x * q.y - q.x * p.y;
                twiceArea += cross;
                cx += (p.x + q.x) * cross;
                cy += (p.y + q.y) * cross;
            }

            var centroid = Math.Abs(twiceArea) < 1e-12 ? plane.Origin : plane.PointAt(cx / (3 * twiceArea), cy / (3 * twiceArea));
            return new AreaMassProperties(Math.Abs(twiceArea / 2), centroid);
        }

        public static AreaMassProperties Compute(Brep brep)
        {
            var triangles = Polygons.Triangles(brep);
            var area = triangles.Sum(t => Vector3d.CrossProduct(t[1] - t[0], t[2] - t[0]).Length / 2);
            var centroid = area > 0
                ? (Point3d)(triangles.Aggregate(Vector3d.Zero, (sum, t) => sum + ((Vector3d)t[0] + (Vector3d)t[1] + (Vector3d)t[2]) / 3 * (Vector3d.CrossProduct(t[1] - t[0], t[2] - t[0]).Length / 2)) / area)
                : Point3d.Origin;
            return new AreaMassProperties(area, centroid);
        }
    }

    public static class MoreStandIn
    {
        extension(GeometryBase)
        {
            /// <summary>
            /// Whether the two are the same kind of geometry at the same place: the same points of
            /// their polyline forms for curves, the same box otherwise.
            /// </summary>
            public static bool GeometryEquals(GeometryBase first, GeometryBase second)
            {
                // Geometry other than curves is compared by bounding box only, so two different
                // shapes with the same box count as equal here. RhinoCommon compares the geometry
                // itself.
                if (first == null || second == null || first.GetType() != second.GetType())
                {
                    return ReferenceEquals(first, second);
                }

                if (first is Curve a && second is Curve b)
                {
                    var pa = Polygons.Sample(a).Points;
                    var pb = Polygons.Sample(b).Points;
                    return pa.Count == pb.Count && pa.Zip(pb, (p, q) => p.EpsilonEquals(q, 1e-9)).All(x => x);
                }

                var boxA = first.GetBoundingBox(true);
                var boxB = second.GetBoundingBox(true);
                return boxA.Min.EpsilonEquals(boxB.Min, 1e-9) && boxA.Max.EpsilonEquals(boxB.Max, 1e-9);
            }
        }

        extension(Hatch)
        {
            /// <summary>
            /// One hatch a region that the closed curves bound (a curve inside another is a hole).
            /// </summary>
            public static Hatch[] Create(IEnumerable<Curve> curves, int hatchPatternIndex, double rotationRadians, double scale, double tolerance)
            {
                // The tolerance is ignored, and boundaries are rebuilt from polyline forms, so
                // curved boundaries become straight segments, unlike RhinoCommon, which keeps the
                // boundary curves.
                var loops = curves.Where(c => c != null && c.IsClosed).ToList();
                if (loops.Count == 0)
                {
                    return Array.Empty<Hatch>();
                }

                var plane = Polygons.PlaneOf(loops);
                return Polygons.Regions(Clipper.Union(Polygons.ToPaths(loops, plane), FillRule.EvenOdd))
                    .Select(r => Hatch.Create(plane, Polygons.ToCurve(r[0], plane), r.Skip(1).Select(h => (Curve)Polygons.ToCurve(h, plane)), hatchPatternIndex, rotationRadians, scale))
                    .Where(h => h != null)
                    .ToArray();
            }

            public static Hatch[] Create(Curve curve, int hatchPatternIndex, double rotationRadians, double scale, double tolerance)
            {
                return Create(new[] { curve }, hatchPatternIndex, rotationRadians, scale, tolerance);
            }
        }

        extension(Curve curve)
        {
            public Point3d PointAtLength(double length)
            {
                // The length is measured along the polyline form, so on curves of a higher degree
                // the point is approximate. RhinoCommon uses the true arc length.
                var total = Polygons.Length(curve);
                curve.NormalizedLengthParameter(total > 0 ? Math.Max(0, Math.Min(1, length / total)) : 0, out var t);
                return curve.PointAt(t);
            }

            /// <summary>
            /// Offsets the curve in the plane of the normal, to the side of directionPoint.
            /// </summary>
            public Curve[] Offset(Point3d directionPoint, Vector3d normal, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
            {
                var plane = new Plane(curve.PointAtStart, normal);
                curve.ClosestPoint(directionPoint, out var t, 0);
                var right = Vector3d.CrossProduct(curve.TangentAt(t), plane.Normal);
                var side = right * (directionPoint - curve.PointAt(t)) >= 0 ? 1 : -1;
                return curve.Offset(plane, side * Math.Abs(distance), tolerance, cornerStyle);
            }
        }

        extension(Surface surface)
        {
            /// <summary>
            /// The surface parameters of the point closest to testPoint, found on a grid of the
            /// surface and refined around the best node.
            /// </summary>
            public bool ClosestPoint(Point3d testPoint, out double u, out double v)
            {
                // The 17 by 17 grid shrinks eightfold over 6 rounds, so the last node spacing is
                // 1/524288 of each domain (1/16 divided by 8 five times). True is always returned,
                // whereas RhinoCommon's ClosestPoint returns false when it fails.
                var du = surface.Domain(0);
                var dv = surface.Domain(1);
                double bestU = du.Mid, bestV = dv.Mid, best = double.MaxValue;
                double spanU = du.Length, spanV = dv.Length;
                for (var round = 0; round < 6; round++)
                {
                    double centreU = bestU, centreV = bestV;
                    for (var i = -8; i <= 8; i++)
                    {
                        for (var j = -8; j <= 8; j++)
                        {
                            var cu = Math.Max(du.Min, Math.Min(du.Max, centreU + spanU * i / 16));
                            var cv = Math.Max(dv.Min, Math.Min(dv.Max, centreV + spanV * j / 16));
                            var d = surface.PointAt(cu, cv).DistanceToSquared(testPoint);
                            if (d < best)
                            {
                                best = d;
                                bestU = cu;
                                bestV = cv;
                            }
                        }
                    }

                    spanU /= 8;
                    spanV /= 8;
                }

                u = bestU;
                v = bestV;
                return true;
            }
        }

        extension(Brep brep)
        {
            public double GetArea() => AreaMassProperties.Compute(brep).Area;

            /// <summary>
            /// The point of the brep's faces nearest testPoint, found on their triangles (so inside
            /// their trims), with its face, the face's parameters and normal there; false when it
            /// is farther than maximumDistance (0: any).
            /// </summary>
            public bool ClosestPoint(Point3d testPoint, out Point3d closestPoint, out ComponentIndex ci, out double s, out double t, double maximumDistance, out Vector3d normal)
            {
                // Each face is searched through its triangles, so on a curved face the point lies
                // on the flat triangles rather than the surface, and s and t come from the face's
                // grid-based ClosestPoint. RhinoCommon finds the point on the face itself.
                closestPoint = Point3d.Unset;
                ci = ComponentIndex.Unset;
                s = t = 0;
                normal = Vector3d.Unset;
                var best = double.MaxValue;
                for (var i = 0; i < brep.Faces.Count; i++)
                {
                    foreach (var triangle in Polygons.Triangles(brep.Faces[i]))
                    {
                        var point = Polygons.ClosestPoint(triangle, testPoint);
                        var distance = point.DistanceTo(testPoint);
                        if (distance < best)
                        {
                            best = distance;
                            closestPoint = point;
                            ci = new ComponentIndex(ComponentIndexType.BrepFace, i);
                        }
                    }
                }

                if (ci.ComponentIndexType != ComponentIndexType.BrepFace || maximumDistance > 0 && best > maximumDistance)
                {
                    return false;
                }

                var face = brep.Faces[ci.Index];
                face.ClosestPoint(closestPoint, out s, out t);
                normal = face.NormalAt(s, t);
                return true;
            }

            /// <summary>
            /// Merges two planar faces that lie in one plane into one face; false when they do not.
            /// </summary>
            public bool MergeCoplanarFaces(int faceIndex0, int faceIndex1, double tolerance, double angleTolerance)
            {
                var first = brep.Faces[faceIndex0];
                var second = brep.Faces[faceIndex1];
                if (faceIndex0 == faceIndex1 || !first.TryGetPlane(out var plane, tolerance) || !second.TryGetPlane(out var other, tolerance)
                    || plane.Normal.IsParallelTo(other.Normal, angleTolerance) == 0 || Math.Abs(plane.DistanceTo(other.Origin)) > tolerance)
                {
                    return false;
                }

                var merged = Polygons.ToBreps(Polygons.Shadow(new[] { first.DuplicateFace(false), second.DuplicateFace(false) }, plane), plane);
                if (merged.Length != 1)
                {
                    return false;
                }

                if (plane.Normal * first.NormalAt(first.Domain(0).Mid, first.Domain(1).Mid) < 0)
                {
                    merged[0].Flip();
                }

                // The merged face takes the lower index; the faces above the higher one move down.
                var low = Math.Min(faceIndex0, faceIndex1);
                var high = Math.Max(faceIndex0, faceIndex1);
                var faces = Enumerable.Range(0, brep.Faces.Count).Where(i => i != high).Select(i => i == low ? merged[0] : brep.Faces[i].DuplicateFace(false)).ToList();
                // Replace rebuilds the brep from separate face copies, so the shared edges that
                // joined its faces are not kept, unlike RhinoCommon, which merges the faces within
                // the joined brep.
                Replace(brep, faces);
                return true;
            }

            /// <summary>
            /// Merges the face with each neighbouring face that lies in its plane.
            /// </summary>
            public bool MergeCoplanarFaces(int faceIndex, double tolerance, double angleTolerance)
            {
                var mergedAny = false;
                for (var i = 0; i < brep.Faces.Count; i++)
                {
                    if (i != faceIndex && BoundingBox.Intersection(brep.Faces[i].GetBoundingBox(true), brep.Faces[faceIndex].GetBoundingBox(true)).IsValid
                        && brep.MergeCoplanarFaces(i, faceIndex, tolerance, angleTolerance))
                    {
                        mergedAny = true;
                        faceIndex = brep.Faces.Count - 1;
                        i = -1;
                    }
                }

                return mergedAny;
            }
        }

        extension(BrepFace face)
        {
            /// <summary>
            /// The brep with this planar face cut along the straight pieces of the curves that cross
            /// it.
            /// </summary>
            public Brep Split(IEnumerable<Curve> curves, double tolerance)
            {
                // Only planar faces can be split here, and each straight piece of a curve cuts
                // along its whole line, extended across the face, not just where the piece lies.
                // RhinoCommon's Split works on any face and cuts only along the curves themselves.
                if (!face.TryGetPlane(out var plane, tolerance))
                {
                    return null;
                }

                var shadow = Polygons.Shadow(new[] { face.DuplicateFace(false) }, plane);
                var regions = Polygons.Regions(shadow).Select(r => new PathsD(r)).ToList();
                foreach (var curve in curves)
                {
                    var points = Polygons.ToPath(curve, plane);
                    for (var i = 1; i < points.Count; i++)
                    {
                        regions = regions.SelectMany(r => Cut(r, points[i - 1], points[i])).ToList();
                    }
                }

                // The first piece takes the face's index; the others come after the last face.
                var pieces = regions.SelectMany(r => Polygons.ToBreps(r, plane)).ToList();
                var result = new Brep();
                for (var i = 0; i < face.Brep.Faces.Count; i++)
                {
                    result.Append(i == face.FaceIndex && pieces.Count > 0 ? pieces[0] : face.Brep.Faces[i].DuplicateFace(false));
                }

                foreach (var piece in pieces.Skip(1))
                {
                    result.Append(piece);
                }

                return result;
            }
        }

        private static void Replace(Brep brep, List<Brep> faces)
        {
            while (brep.Faces.Count > 0)
            {
                brep.Faces.RemoveAt(brep.Faces.Count - 1);
            }

            brep.Compact();
            faces.ForEach(brep.Append);
        }

        /// <summary>
        /// The two sides of a region along the line through a and b, or the region as it is when
        /// the line does not cross it.
        /// </summary>
        private static IEnumerable<PathsD> Cut(PathsD region, PointD a, PointD b)
        {
            var dx = b.x - a.x;
            var dy = b.y - a.y;
            var length = Math.Sqrt(dx * dx + dy * dy);
            if (length < 1e-12)
            {
                return new[] { region };
            }

            var far = 1e7 / length;
            var ux = dx * far;
            var uy = dy * far;
            var left = new PathsD { new PathD { new PointD(a.x - ux, a.y - uy), new PointD(a.x + ux, a.y + uy), new PointD(a.x + ux - uy, a.y + uy + ux), new PointD(a.x - ux - uy, a.y - uy + ux) } };
            var inside = Clipper.Intersect(region, left, FillRule.NonZero, Polygons.Precision);
            var outside = Clipper.Difference(region, left, FillRule.NonZero, Polygons.Precision);
            if (Math.Abs(Clipper.Area(inside)) < 1e-9 || Math.Abs(Clipper.Area(outside)) < 1e-9)
            {
                return new[] { region };
            }

            return Polygons.Regions(inside).Concat(Polygons.Regions(outside)).Select(r => new PathsD(r));
        }
    }

    public static class IntersectionMoreStandIn
    {
        extension(Intersection)
        {
            /// <summary>
            /// Where a curve meets a planar face: the crossing points, and the pieces of the curve
            /// that lie on the face.
            /// </summary>
            public static bool CurveBrepFace(Curve curve, BrepFace face, double tolerance, out Curve[] overlapCurves, out Point3d[] intersectionPoints)
            {
                overlapCurves = Array.Empty<Curve>();
                intersectionPoints = Array.Empty<Point3d>();
                // Only planar faces are handled, and the curve is taken as its polyline form; any
                // other face gives false, unlike RhinoCommon, which also intersects curves with
                // curved faces.
                if (!face.TryGetPlane(out var plane, tolerance))
                {
                    return false;
                }

                var region = Polygons.Shadow(new[] { face.DuplicateFace(false) }, plane);
                var points = Polygons.Sample(curve).Points;
                var crossings = new List<Point3d>();
                var overlaps = new List<Curve>();
                for (var i = 1; i < points.Count; i++)
                {
                    var d0 = plane.DistanceTo(points[i - 1]);
                    var d1 = plane.DistanceTo(points[i]);
                    if (Math.Abs(d0) <= tolerance && Math.Abs(d1) <= tolerance)
                    {
                        var clipper = new ClipperD(Polygons.Precision);
                        clipper.AddOpenSubject(new PathsD { Polygons.ToPath(new[] { points[i - 1], points[i] }, plane) });
                        clipper.AddClip(region);
                        var closed = new PathsD();
                        var open = new PathsD();
                        clipper.Execute(ClipType.Intersection, FillRule.NonZero, closed, open);
                        overlaps.AddRange(open.Select(p => (Curve)Polygons.ToCurve(p, plane, false)));
                    }
                    else if ((d0 > tolerance && d1 < -tolerance) || (d0 < -tolerance && d1 > tolerance) || Math.Abs(d1) <= tolerance)
                    {
                        var hit = Math.Abs(d1) <= tolerance ? points[i] : points[i - 1] + (points[i] - points[i - 1]) * (d0 / (d0 - d1));
                        plane.ClosestParameter(hit, out var u, out var v);
                        if (region.Any(p => Clipper.PointInPolygon(new PointD(u, v), p, Polygons.Precision) != PointInPolygonResult.IsOutside)
                            && !crossings.Any(c => c.DistanceTo(hit) <= tolerance))
                        {
                            crossings.Add(hit);
                        }
                    }
                }

                overlapCurves = overlaps.ToArray();
                intersectionPoints = crossings.ToArray();
                return true;
            }

            /// <summary>
            /// The curves where the faces of two breps cut each other, and the outlines of the
            /// regions where planar faces of the two lie in one plane and overlap.
            /// </summary>
            public static bool BrepBrep(Brep brepA, Brep brepB, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
            {
                // Faces are intersected through their triangles, so on curved faces the curves are
                // chains of chords. The intersectionPoints array is always empty, whereas
                // RhinoCommon intersects the surfaces themselves and can return isolated points
                // where the breps only touch.
                var segments = new List<Line>();
                var trianglesB = Polygons.Triangles(brepB);
                foreach (var a in Polygons.Triangles(brepA))
                {
                    foreach (var b in trianglesB)
                    {
                        var segment = TriangleTriangle(a, b);
                        if (segment.HasValue)
                        {
                            segments.Add(segment.Value);
                        }
                    }
                }

                foreach (var faceA in brepA.Faces)
                {
                    if (!faceA.TryGetPlane(out var plane, tolerance))
                    {
                        continue;
                    }

                    foreach (var faceB in brepB.Faces)
                    {
                        if (faceB.TryGetPlane(out var planeB, tolerance) && plane.Normal.IsParallelTo(planeB.Normal) != 0 && Math.Abs(plane.DistanceTo(planeB.Origin)) <= tolerance)
                        {
                            var overlap = Clipper.Intersect(Polygons.Shadow(new[] { faceA.DuplicateFace(false) }, plane), Polygons.Shadow(new[] { faceB.DuplicateFace(false) }, plane), FillRule.NonZero, Polygons.Precision);
                            foreach (var path in overlap)
                            {
                                segments.AddRange(path.Select((p, i) => new Line(plane.PointAt(p.x, p.y), plane.PointAt(path[(i + 1) % path.Count].x, path[(i + 1) % path.Count].y))));
                            }
                        }
                    }
                }

                intersectionCurves = Curve.JoinCurves(Merge(segments, tolerance).Select(s => new LineCurve(s)), tolerance);
                intersectionPoints = Array.Empty<Point3d>();
                return true;
            }

            public static bool SurfaceSurface(Surface surfaceA, Surface surfaceB, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
            {
                return BrepBrep(surfaceA.ToBrep(), surfaceB.ToBrep(), tolerance, out intersectionCurves, out intersectionPoints);
            }
        }

        /// <summary>
        /// The segments with collinear ones that overlap or touch made one, so that a piece found
        /// from several triangles is given once.
        /// </summary>
        private static List<Line> Merge(List<Line> segments, double tolerance)
        {
            var result = new List<Line>();
            var left = segments.Where(s => s.Length > tolerance).ToList();
            while (left.Count > 0)
            {
                var line = left[0];
                var direction = line.Direction;
                direction.Unitize();
                var spans = new List<(double From, double To)>();
                left.RemoveAll(s =>
                {
                    if (line.DistanceTo(s.From, false) > tolerance || line.DistanceTo(s.To, false) > tolerance)
                    {
                        return false;
                    }

                    var t0 = (s.From - line.From) * direction;
                    var t1 = (s.To - line.From) * direction;
                    spans.Add((Math.Min(t0, t1), Math.Max(t0, t1)));
                    return true;
                });

                spans.Sort();
                var (lo, hi) = spans[0];
                foreach (var span in spans.Skip(1))
                {
                    if (span.From > hi + tolerance)
                    {
                        result.Add(new Line(line.From + direction * lo, line.From + direction * hi));
                        lo = span.From;
                    }

                    hi = Math.Max(hi, span.To);
                }

                result.Add(new Line(line.From + direction * lo, line.From + direction * hi));
            }

            return result;
        }

        /// <summary>
        /// The segment shared by two triangles, if they cross.
        /// </summary>
        private static Line? TriangleTriangle(Point3d[] a, Point3d[] b)
        {
            var inA = Clip(a, b);
            var inB = Clip(b, a);
            if (!inA.HasValue || !inB.HasValue)
            {
                return null;
            }

            var direction = inA.Value.Direction;
            direction.Unitize();
            var origin = inA.Value.From;
            double a0 = 0, a1 = (inA.Value.To - origin) * direction;
            double b0 = (inB.Value.From - origin) * direction, b1 = (inB.Value.To - origin) * direction;
            var lo = Math.Max(Math.Min(a0, a1), Math.Min(b0, b1));
            var hi = Math.Min(Math.Max(a0, a1), Math.Max(b0, b1));
            return hi - lo > 1e-9 ? new Line(origin + direction * lo, origin + direction * hi) : (Line?)null;
        }

        /// <summary>
        /// The segment of triangle t that lies in the plane of triangle other; none where t lies in
        /// that plane (BrepBrep takes coplanar faces whole).
        /// </summary>
        private static Line? Clip(Point3d[] t, Point3d[] other)
        {
            var normal = Vector3d.CrossProduct(other[1] - other[0], other[2] - other[0]);
            if (!normal.Unitize())
            {
                return null;
            }

            var d = t.Select(p => (p - other[0]) * normal).ToArray();
            if (d.All(x => Math.Abs(x) <= 1e-9))
            {
                return null;
            }

            var cuts = new List<Point3d>();
            for (var i = 0; i < 3; i++)
            {
                var j = (i + 1) % 3;
                if ((d[i] > 1e-9 && d[j] < -1e-9) || (d[i] < -1e-9 && d[j] > 1e-9))
                {
                    cuts.Add(t[i] + (t[j] - t[i]) * (d[i] / (d[i] - d[j])));
                }
                else if (Math.Abs(d[i]) <= 1e-9)
                {
                    cuts.Add(t[i]);
                }
            }

            cuts = cuts.Distinct().ToList();
            return cuts.Count >= 2 ? new Line(cuts[0], cuts[1]) : (Line?)null;
        }
    }
}

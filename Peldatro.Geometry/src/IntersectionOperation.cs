/*
 * Extension and helper methods for plane and curve intersection tests, line extension and polyline
 * repair on RhinoCommon geometry. The plane test uses the sign of plane-local Z, and the overlap
 * tests use the area of a boolean curve intersection. Curve–curve intersection is passed on to
 * IntersectionCompute. The line tools build on each other: SewUp calls SewUpOneGap until no gap is
 * left; SewUpOneGap finds a gap with IsEndToEnd and closes it with ExtendToConverge. The list
 * overloads of the trim methods run the single-curve overload on each curve and concatenate the
 * non-null lists it returns.
 */
using Peldatro.Compute.SDK.Rhino.Intersect;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Peldatro.Compute.SDK.Rhino.Intersect.IntersectionCompute;

namespace Peldatro.Geometry
{
	#region Usings
	#endregion

	public static class IntersectionOperation
    {
        #region Plane Intersection
        /// <summary>
        /// The box is taken in the plane's own frame, so Z is the signed offset from the plane, and
        /// the brep crosses the plane only when the box reaches both sides. A box that only touches
        /// the plane (min or max exactly 0) gives false.
        /// </summary>
        public static bool IsIntersectWithPlane(this Brep brep, Plane plane)
        {
            var boundingBox = brep.GetBoundingBox(plane);
            var min = boundingBox.Min.Z;
            var max = boundingBox.Max.Z;
            if (min < 0 && max > 0)
            {
                return true;
            }
            return false;
        }
        #endregion Plane Intersection

        #region Curve Intersection
        /// <summary>
        /// Runs the synchronous CurveCurve on a thread-pool thread so the caller is not blocked.
        /// </summary>
        public static async Task<CurveIntersections> CurveCurveAsync(Curve curveA, Curve curveB)
        {
            return await Task.Run(() => IntersectionOperation.CurveCurve(curveA, curveB));
        }

        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB)
        {
            return IntersectionCompute.CurveCurve(curveA, curveB, 1.0, 1.0);
        }

        /// <summary>
        /// Returns true as soon as any piece of the boolean intersection has positive area. A null
        /// result, or pieces that all have zero area, give false. A piece's area comes from its
        /// polyline form when it converts to one, otherwise from AreaMassProperties, with 0 when
        /// that returns null.
        /// </summary>
        public static async Task<bool> IntersectedWithAreaAsync(this Curve curveA, Curve curveB)
        {
            var overlaps = await BooleanOperation.CurveIntersectionAsync(new List<Curve> { curveA }, new List<Curve> { curveB }, PeldatroGeometryDoc.Tolerance);
            if (overlaps == null)
            {
                return false;
            }
            foreach (var item in overlaps)
            {
                item.TryGetPolyline(out var polyline);
                var area = polyline != null ? polyline.ComputePolylineArea() : AreaMassProperties.Compute(item)?.Area ?? 0.0;
                if (area > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The ratio is the first positive overlap area divided by curveA's own area. For
        /// example, an overlap of 25 on an A of area 100 gives 0.25.
        /// </summary>
        public static async Task<(bool HasA, double Ratio)> IntersectedWithAreaRatioAsync(this Curve curveA, Curve curveB)
        {
            var overlaps = await BooleanOperation.CurveIntersectionAsync(new List<Curve> { curveA }, new List<Curve> { curveB }, PeldatroGeometryDoc.Tolerance);
            if (overlaps == null)
            {
                return (false, 0.0);
            }
            foreach (var item in overlaps)
            {
                item.TryGetPolyline(out var polyline);
                var area = polyline != null ? polyline.ComputePolylineArea() : AreaMassProperties.Compute(item)?.Area ?? 0.0;
                if (area > 0)
                {
                    curveA.TryGetPolyline(out var plineA);
                    // Only the first positive-area piece is used, and curveA's area is measured
                    // the same way. If curveA's area comes out 0, the double division yields
                    // infinity rather than throwing.
                    return (true, area / (plineA != null ? plineA.ComputePolylineArea() : AreaMassProperties.Compute(curveA)?.Area ?? 0.0));
                }
            }
            return (false, 0.0);
        }
        #endregion

        #region LineExtend
        /// <summary>
        /// Extend lines to converge at a point
        /// </summary>
        public static (Curve CurveA, Curve CurveB) CurveConverge(Curve curveA, Curve curveB, bool intersectAtAStart, bool intersectAtBStart)
        {
            // Each curve is reduced to the straight chord between its endpoints. When the chords
            // are parallel, nothing is rebuilt and the original curves come back unchanged.
            var lineA = new Line(curveA.PointAtStart, curveA.PointAtEnd);
            var lineB = new Line(curveB.PointAtStart, curveB.PointAtEnd);
            //平行则无法相交
            if (lineA.UnitTangent.IsParallelTo(lineB.UnitTangent) == 0)
            {
                // a and b are the parameters of the mutually closest points on the infinite
                // chords, so a point beyond an end extends that chord and a point inside shortens
                // it. Example: A (0,0)→(1,0) and B (3,1)→(3,5) give a = 3 and b = −0.25, both at
                // (3,0). With intersectAtAStart false and intersectAtBStart true, the results are
                // (0,0)→(3,0) and (3,0)→(3,5).
                Intersection.LineLine(lineA, lineB, out var a, out var b);

                if (intersectAtAStart)
                    curveA = new LineCurve(lineA.PointAt(a), lineA.To);
                else
                    curveA = new LineCurve(lineA.From, lineA.PointAt(a));

                if (intersectAtBStart)
                    curveB = new LineCurve(lineB.PointAt(b), lineB.To);
                else
                    curveB = new LineCurve(lineB.From, lineB.PointAt(b));
            }
            return (curveA, curveB);
        }

        public static Curve CurveConverge(Curve curve, Point3d pt)
        {
            var line = new Line(curve.PointAtStart, curve.PointAtEnd);
            // The chord endpoint nearer pt is replaced by pt, and a tie replaces the end point.
            // Example: chord (0,0)→(10,0) with pt (12,0) gives (0,0)→(12,0).
            if ((pt - line.From).Length < (pt - line.To).Length)
            {
                return new LineCurve(pt, line.To);
            }
            else
            {
                return new LineCurve(line.From, pt);
            }
        }

        /// <summary>
        /// Returns one, two or three lines, ordered from l1's side to l2's side. An endpoint counts
        /// as "closer" by its distance to the other line's finite segment. Nonparallel lines are
        /// cut or extended to the crossing of their infinite lines. Collinear lines (l1.From within
        /// Tolerance of l2's infinite line) merge into one line. Offset parallel lines are kept and
        /// bridged between their closer ends.
        /// </summary>
        public static List<Line> ExtendToConverge(Line l1, Line l2)
        {
            var lines = new List<Line>();
            Point3d l1Closer, l1Farther;
            if (l2.DistanceTo(l1.From, true) < l2.DistanceTo(l1.To, true))
            {
                l1Closer = l1.From;
                l1Farther = l1.To;
            }
            else
            {
                l1Closer = l1.To;
                l1Farther = l1.From;
            }

            Point3d l2Closer, l2Farther;
            if (l1.DistanceTo(l2.From, true) < l1.DistanceTo(l2.To, true))
            {
                l2Closer = l2.From;
                l2Farther = l2.To;
            }
            else
            {
                l2Closer = l2.To;
                l2Farther = l2.From;
            }

            // Any nonzero result counts, so antiparallel directions within AngleTolerance are
            // treated as parallel too.
            if (l1.Direction.IsParallelTo(l2.Direction, PeldatroGeometryDoc.AngleTolerance) != 0)
            {
                if (System.Math.Abs(l2.DistanceTo(l1.From, false)) < PeldatroGeometryDoc.Tolerance)
                {
                    //首尾相接
                    lines.Add(new Line(l1Farther, l2Farther));
                }
                else
                {
                    var line = new Line(l1Closer, l2Closer);
                    lines.AddRange(new List<Line> { l1, line, l2 });
                }
            }
            else
            {
                Intersection.LineLine(l1, l2, out double a, out double b);
                var intersectPoint = l1.PointAt(a);
                var line1 = new Line(l1Farther, intersectPoint);
                var line2 = new Line(intersectPoint, l2Farther);
                lines.AddRange(new List<Line> { line1, line2 });
            }
            return lines;
        }

        /// <summary>
        /// Needs at least one line, because the last and first entries are read. The input is
        /// copied, so the caller's list is not changed.
        /// </summary>
        public static PolylineCurve SewUp(List<Line> lines)
        {
            var newPolyline = new PolylineCurve();
            var ls = lines.Select(x => new Line(x.From, x.To)).ToList();
            bool isThereAGap;
            var globalCount = 0;
            // Each pass closes only the first gap found, and the counter ends the loop after at
            // most 101 passes even if a gap remains.
            do
            {
                ls = SewUpOneGap(ls, out isThereAGap);
            } while (globalCount++ != 100 && isThereAGap);

            // The pairwise scan never compares the last line with the first, so the last line is
            // moved to the front and one more gap is closed there.
            if (!IsEndToEnd(ls[ls.Count - 1], ls[0]))
            {
                var last = ls[ls.Count - 1];
                ls.RemoveAt(ls.Count - 1);
                ls.Insert(0, last);
                ls = SewUpOneGap(ls, out _);
            }

            // Only the first joined curve is kept; if joining yields nothing, an empty
            // PolylineCurve is returned.
            var joinedCurve = Curve.JoinCurves(ls.Select(x => new LineCurve(x)), PeldatroGeometryDoc.Tolerance)
                .FirstOrDefault();
            if (joinedCurve is object)
            {
                joinedCurve.TryGetPolyline(out var pl);
                newPolyline = pl.ToPolylineCurve();
            }
            return newPolyline;
        }

        /// <summary>
        /// Works on a copy. It replaces the first neighbouring pair that shares no endpoint with
        /// ExtendToConverge's lines at the same position. Only one gap is handled per call, so
        /// indices into the unmodified input stay valid, and isThereAGap tells the caller to run
        /// again.
        /// </summary>
        private static List<Line> SewUpOneGap(List<Line> lines, out bool isThereAGap)
        {
            isThereAGap = false;
            var ls = lines.Select(x => new Line(x.From, x.To)).ToList();
            for (int i = 1; i < lines.Count; i++)
            {
                if (!IsEndToEnd(lines[i - 1], lines[i]))
                {
                    var newLineSegments = ExtendToConverge(lines[i - 1], lines[i]);
                    // Reversing and then inserting each piece at the same index restores the
                    // original order: pieces [p,q] become [q,p] and end up as p,q at index i-1.
                    newLineSegments.Reverse();

                    ls.Remove(lines[i - 1]);
                    ls.Remove(lines[i]);
                    foreach (var item in newLineSegments)
                    {
                        ls.Insert(i - 1, item);
                    }
                    isThereAGap = true;
                    break;
                }
            }
            return ls;
        }

        /// <summary>
        /// The test ignores direction: any of the four endpoint pairings within Tolerance counts as
        /// connected.
        /// </summary>
        private static bool IsEndToEnd(Line lineA, Line lineB)
        {
            if (lineA.From.EpsilonEquals(lineB.From, PeldatroGeometryDoc.Tolerance) ||
                lineA.To.EpsilonEquals(lineB.From, PeldatroGeometryDoc.Tolerance) ||
                lineA.From.EpsilonEquals(lineB.To, PeldatroGeometryDoc.Tolerance) ||
                lineA.To.EpsilonEquals(lineB.To, PeldatroGeometryDoc.Tolerance))
            {
                return true;
            }
            return false;
        }
        #endregion LineExtend

        #region Curve Trim
        public static List<Curve> TrimByPlane(Curve curve, Plane clippingPlane, bool zDirection)
        {
            return new List<Curve>();
        }

        public static List<Curve> TrimByPlane(List<Curve> curves, Plane clippingPlane, bool zDirection)
        {
            var res = new List<Curve>();
            foreach (var curve in curves)
            {
                var r = TrimByPlane(curve, clippingPlane, zDirection);
                if (r is object)
                {
                    res.AddRange(r);
                }
            }
            return res;
        }

        public static List<Curve> TrimByContour(Curve curve, Curve contour, bool reserveInternal)
        {
            return new List<Curve>();
        }

        public static List<Curve> TrimByContour(List<Curve> curves, Curve contour, bool reserveInternal)
        {
            var res = new List<Curve>();
            foreach (var curve in curves)
            {
                var r = TrimByContour(curve, contour, reserveInternal);
                if (r is object)
                {
                    res.AddRange(r);
                }
            }
            return res;
        }
        #endregion Curve Trim
    }
}

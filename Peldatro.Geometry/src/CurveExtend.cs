/*
 * Extension methods for RhinoCommon rectangles, curves, polylines, lines, vectors and doubles,
 * most of them comparing geometry with a fixed distance tolerance of 1 and an angle tolerance of
 * 0.01. Trimming splits a curve where it meets a closed contour and keeps each piece by where its
 * midpoint falls. Offset2 slides every polyline segment sideways and rejoins neighbours at their
 * intersections, and LineToContour runs it twice to close a band around a path. The point tests
 * build on one another, from Dcmp to OnLine, then OnPolyLine and InPolyLine, then
 * InPolyLineMoreGeneral. Some calls are handed to CurveCompute with fixed tolerances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Compute.SDK.Rhino;
using static Peldatro.Compute.SDK.Rhino.Intersect.IntersectionCompute;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Curve = Rhino.Geometry.Curve;
using Line = Rhino.Geometry.Line;
using Point = Rhino.Geometry.Point;
using Polyline = Rhino.Geometry.Polyline;
using PointContainment = Rhino.Geometry.PointContainment;

namespace Peldatro.Geometry
{
    /// <summary>
    /// Apart from the read-only eps field the class holds no state, but CounterClockwise and both
    /// Offset2 overloads may reverse, in place, the PolylineCurve they are given.
    /// </summary>
    public static class CurveExtend
    {
        #region Rectangle3d

        /// <summary>
        /// Keeps the rectangle's axes, moves a plane centred on it by the transform, then rebuilds
        /// around that plane with symmetric intervals; a 4 by 2 rectangle gets [-2,2] by [-1,1]
        /// about the moved centre, since the size comes from the old Width and Height and not from
        /// the transform.
        /// </summary>
        public static Rectangle3d Rectangle3dTransform(this Rectangle3d rectangle, Transform transform)
        {
            var plane = new Plane(rectangle.Center, rectangle.Plane.XAxis, rectangle.Plane.YAxis);
            plane.Transform(transform);
            return new Rectangle3d(plane, new Interval(-rectangle.Width / 2, rectangle.Width / 2),
                new Interval(-rectangle.Height / 2, rectangle.Height / 2));
        }

        #endregion

        #region Curve

        /// <summary>
        /// Returns true unless one of the checks below fails; in the directed linear case a pass
        /// does not return at once, because control falls to the later branches.
        /// </summary>
        public static bool CurveEqual(this Curve curve, Curve other, bool distinctDirection = true)
        {
            Point3d point;
            // Linear curves are compared by start, end and mid points with a fixed tolerance of 1.
            // A non-linear polyline falls through to the polyline checks, and any other curve type
            // is compared by its end points and length midpoint.
            if (curve.IsLinear())
            {
                if (distinctDirection)
                {
                    point = curve.PointAtStart;
                    if (!point.EpsilonEquals(other.PointAtStart, 1))
                    {
                        return false;
                    }

                    point = curve.PointAtEnd;
                    if (!point.EpsilonEquals(other.PointAtEnd, 1))
                    {
                        return false;
                    }

                    point = curve.PointAt(curve.Domain.Mid);
                    if (!point.EpsilonEquals(other.PointAt(other.Domain.Mid), 1))
                    {
                        return false;
                    }
                }
                else
                {
                    // Undirected linear case: each end of curve must lie within 1 of some end of
                    // other and the midpoint is not checked, so (0,0)-(10,0) matches
                    // (10,0.5)-(0,0).
                    var points = new List<Point3d> { curve.PointAtStart, curve.PointAtEnd };
                    var otherPoints = new List<Point3d> { other.PointAtStart, other.PointAtEnd };
                    return points.All(x => otherPoints.Any(o => o.EpsilonEquals(x, 1)));
                }
            }

            if (curve.IsPolyline())
            {
                // The result of this first conversion is not checked because IsPolyline has just
                // succeeded; other must convert as well or the curves differ.
                curve.TryGetPolyline(out var polyline1);
                if (!other.TryGetPolyline(out var polyline2))
                {
                    return false;
                }

                point = polyline1.CenterPoint();
                if (!point.EpsilonEquals(polyline2.CenterPoint(), 1))
                {
                    return false;
                }

                // Equal centre points alone could match different shapes, so segment counts must
                // match too.
                if (polyline1.GetSegments().Count() != polyline2.GetSegments().Count())
                {
                    return false;
                }

                // Every segment of the first polyline needs a segment of the second whose midpoint
                // lies within 1 of its own; neither the order nor the direction of segments
                // counts.
                if (polyline1.GetSegments().Any(line =>
                        !polyline2.GetSegments().Any(line2 => GetMidPoint(line2).EpsilonEquals(GetMidPoint(line), 1))))
                {
                    return false;
                }
            }
            else if (!curve.IsLinear())
            {
                // Parameters at half the arc length, so the compared midpoints don't depend on how
                // either curve is parameterised.
                curve.NormalizedLengthParameter(0.5, out var t);
                other.NormalizedLengthParameter(0.5, out var otherT);
                point = curve.PointAt(t);
                if (!point.EpsilonEquals(other.PointAt(otherT), 1))
                {
                    return false;
                }

                var ends = new List<Point3d> { curve.PointAtStart, curve.PointAtEnd };
                var otherEnds = new List<Point3d> { other.PointAtStart, other.PointAtEnd };
                // Directed mode pairs start with start and end with end; undirected mode only
                // needs each end of curve to lie near some end of other.
                if (distinctDirection
                        ? !(ends[0].EpsilonEquals(otherEnds[0], 1) && ends[1].EpsilonEquals(otherEnds[1], 1))
                        : !ends.All(x => otherEnds.Any(o => o.EpsilonEquals(x, 1))))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 判断两个线段是否重叠
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="other"></param>
        /// <param name="angleTolerance"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool CurveOverLap(this Curve curve, Curve other, double angleTolerance = 0.01, double tolerance = 1)
        {
            // Both curves are reduced to the straight chords between their end points, so an arc
            // is judged as the line across it.
            var line = new Line(curve.PointAtStart, curve.PointAtEnd);
            var line2 = new Line(other.PointAtStart, other.PointAtEnd);
            return line.IsOverLap(line2, angleTolerance, tolerance);
        }

        /// <summary>
        /// Averages the parameters found for the start and end points, which gives a midpoint in
        /// parameter space, not at half the length; TrimByContour uses it to classify split pieces.
        /// </summary>
        public static Point3d MidPoint(this Curve curve)
        {
            curve.ClosestPoint(curve.PointAtStart, out var t0);
            curve.ClosestPoint(curve.PointAtEnd, out var t1);
            return curve.PointAt((t0 + t1) / 2);
        }

        /// <summary>
        /// 线长
        /// </summary>
        public static double GetLength(this Curve curve)
        {
            return CurveCompute.GetLength(curve);
        }

        /// <summary>
        /// Trims each curve on its own and concatenates the pieces in input order.
        /// </summary>
        public static Curve[] TrimByContour(this IEnumerable<Curve> curves, Curve contour, Plane plane = default,
            bool isInner = false)
        {
            var cstmcrvs = new List<Curve>();
            foreach (var curve in curves)
            {
                cstmcrvs.AddRange(curve.TrimByContour(contour, plane, isInner));
            }

            return cstmcrvs.ToArray();
        }

        /// <summary>
        /// 被轮廓线截断，在轮廓线内返回True，轮廓线外返回False
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="contour"></param>
        /// <returns></returns>
        public static Curve[] TrimByContour(this Curve curve, Curve contour, Plane plane = default,
            bool isInner = false)
        {
            // The contour has to be closed or an ArgumentException is thrown; a plane equal to
            // default(Plane) is replaced with WorldXY, so callers may leave it out.
            if (!contour.IsClosed)
            {
                throw new ArgumentException("contour必须是闭合多段线");
            }

            if (plane == default)
            {
                plane = Plane.WorldXY;
            }

            // With no intersection events the whole curve is kept or dropped at once in the else
            // branch below.
            var events = IntersectionOperation.CurveCurve(curve, contour);
            var result = new List<Curve>();
            if (events.Any())
            {
                var parameters = new List<double>();
                // When any event is an overlap, each overlap event adds both ends of its span and
                // each plain crossing adds its own parameter.
                if (events.Any(i => i.IsOverlap))
                {
                    foreach (var @event in events)
                    {
                        if (@event.IsOverlap)
                        {
                            parameters.Add(@event.OverlapA.T0);
                            parameters.Add(@event.OverlapA.T1);
                        }
                        else
                        {
                            parameters.Add(@event.ParameterA);
                        }
                    }
                }
                else
                {
                    parameters = events.Select(x => x.ParameterA).ToList();
                }

                // Each piece between intersection parameters is classified by its MidPoint: outer
                // mode keeps a piece only when that point is Outside with tolerance 10, inner mode
                // keeps it when it is inside or on the contour with tolerance 1.
                var crvs = curve.Split(parameters);
                foreach (var crv in crvs)
                {
                    var point = crv.MidPoint();
                    switch (isInner)
                    {
                        case false:
                            if (contour.Contains(point, plane, 10) == PointContainment.Outside)
                            {
                                result.Add(crv);
                            }

                            break;
                        case true:
                            if (contour.Contains(point, plane, 1) != PointContainment.Outside)
                            {
                                result.Add(crv);
                            }

                            break;
                    }
                }
            }
            else
            {
                // With no crossings only the end point is tested; inner mode needs Inside and
                // outer mode needs Outside, so a point reported as on the contour drops the curve
                // in both modes, and the && parts bind before the ||.
                if (isInner && contour.Contains(curve.PointAtEnd, plane) == PointContainment.Inside ||
                    !isInner && contour.Contains(curve.PointAtEnd, plane) == PointContainment.Outside)
                {
                    result.Add(curve);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Projects the point onto the infinite line through the curve's end points, then takes
        /// that line parameter as a fraction of length; for a curve from (0,0) to (10,0) the point
        /// (3,5) gives 0.3, the parameter at 30% of the length.
        /// </summary>
        public static bool ClosestPoint(this Curve curve, Point3d point, out double t)
        {
            var line = new Line(curve.PointAtStart, curve.PointAtEnd);
            var t2 = line.ClosestParameter(point);
            return curve.NormalizedLengthParameter(t2, out t);
        }

        /// <summary>
        /// 返回小于轮廓线的分割图形
        /// </summary>
        /// <param name="curves"></param>
        /// <param name="contour"></param>
        /// <returns></returns>
        public static Curve[] ToPolylineTrimByContour(this IEnumerable<Curve> curves, Curve contour, bool isInner,
            bool containsOverlap)
        {
            // Returns nothing when the contour can't be read as a polyline, skips input curves
            // that can't, and turns every kept segment from PolylineTrimByContour into its own
            // LineCurve.
            var result = new List<Line>();
            if (contour.TryGetPolyline(out var contour0))
            {
                foreach (var curve in curves)
                {
                    if (curve.TryGetPolyline(out var polyline))
                    {
                        result.AddRange(polyline.PolylineTrimByContour(contour0, isInner, containsOverlap));
                    }
                }
            }

            return result.Select(x => new LineCurve(x)).ToArray();
        }

        public static bool CheckTrimByContour(this PolylineCurve curve, List<Curve> shapes)
        {
            // The chord between the curve's ends is shortened by 2 at each end, so a shape that
            // only touches it near an end point does not count.
            var contourLine = new Line(curve.PointAtStart, curve.PointAtEnd);
            contourLine.Extend(-2, -2);
            foreach (var crv in shapes)
            {
                if (crv.TryGetPolyline(out var polyline))
                {
                    for (var i = 0; i < polyline.Count - 1; i++)
                    {
                        var line = new Line(polyline[i], polyline[i + 1]);
                        // Finite-segment intersection with tolerance 1; the first hit returns
                        // true, and shapes that are not polylines are never tested.
                        if (Intersection.LineLine(contourLine, line, out var pa, out var pb, 1, true))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 是否在左侧
        /// </summary>
        /// <param name="curveA"></param>
        /// <param name="curveB"></param>
        /// <returns></returns>
        public static bool AtLeft(this Curve curveA, Curve curveB)
        {
            var aRank = curveA.TangentAtStart;
            // The sign of the Z component of the cross product between A's start tangent and the
            // vector to B's end gives the side; a positive Z means counter-clockwise from the
            // tangent, i.e. to its left, when seen from +Z.
            var bRank = curveB.PointAtEnd - curveA.PointAtStart;
            var cross = Vector3d.CrossProduct(aRank, bRank);
            // Only Z is read, so the curves are judged in XY; a B end on A's tangent line gives Z
            // equal to 0 and returns false.
            if (cross.Z > 0)
            {
                return true;
            }

            return false;
        }

        public static Curve Offset(this Curve curve, double distance)
        {
            // Offsets in WorldXY with tolerance 1 and no corner style and returns the first
            // result, or null when CurveCompute returns none.
            var crvs = CurveCompute.Offset(curve, Plane.WorldXY, distance, 1,
                CurveOffsetCornerStyle.None);
            return crvs.FirstOrDefault();
        }

        public static Curve[] Offset(this Curve curve, double distance, CurveOffsetCornerStyle curveOffsetCornerStyle)
        {
            // Same offset, but with the chosen corner style, and all resulting curves are
            // returned.
            var crvs = CurveCompute.Offset(curve, Plane.WorldXY, distance, 1,
                curveOffsetCornerStyle);
            return crvs;
        }

        public static Curve Simplify(this Curve curve, CurveSimplifyOptions curveSimplifyOptions)
        {
            // Passes 1 and 0.01 to CurveCompute as the fixed tolerance arguments.
            return CurveCompute.Simplify(curve, curveSimplifyOptions, 1, 0.01);
        }

        /// <summary>
        /// 线段是否顺时针
        /// </summary>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static bool IsClockWise(this Curve curve)
        {
            // Orientation is measured in world XY; an open or undefined curve is not reported
            // Clockwise and gives false.
            if (curve.ClosedCurveOrientation() == CurveOrientation.Clockwise)
            {
                return true;
            }

            return false;
        }

        public static LineCurve Offset(this LineCurve curve, double distance)
        {
            // The vector runs from end to start, and turning it +90° about Z points to the right
            // of the line's direction: (0,0)→(10,0) gives (-10,0), then (0,-10), then (0,-1), so a
            // distance of 2 moves the copy to y = -2.
            var result = (LineCurve)curve.DuplicateCurve();
            var vec = result.PointAtStart - result.PointAtEnd;
            vec.Rotate(Math.PI / 2, Vector3d.ZAxis);
            vec.Unitize();
            vec *= distance;
            result.Transform(Transform.Translation(vec));
            return result;
        }

        /// <summary>
        /// 计算多段线面积
        /// </summary>
        /// <param name="polyline"></param>
        /// <returns></returns>
        public static double ComputePolylineArea(this Polyline polyline)
        {
            // Shoelace sum in the form y[i]·(x[i-1] − x[i+1]) with wrap-around, reading only X and
            // Y; a repeated closing point adds a zero-length edge, so open and closed lists give
            // the same area, and Math.Abs drops orientation.
            if (polyline.Count < 3) return 0;
            var sum = polyline[0].Y * (polyline[polyline.Count - 1].X - polyline[1].X);
            for (var i = 1; i < polyline.Count; i++)
                sum += polyline[i].Y * (polyline[i - 1].X - polyline[(i + 1) % polyline.Count].X);
            return Math.Abs(sum / 2);
        }

        /// <summary>
        /// 连接成新地多段线
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<PolylineCurve> JoinPolylineCurves(this IEnumerable<PolylineCurve> polylineCurves,
            double tolerance, double angleTolerance)
        {
            // Greedy chaining: polylines holds the chains, i indexes the chain being grown, last
            // is the piece added most recently whose Last point is the open end, and adds lists
            // the curves already used.
            if (!polylineCurves.Any())
            {
                return new List<PolylineCurve>();
            }

            var polylines = new List<Polyline>();
            var last = polylineCurves.First().ToPolyline();
            polylines.Add(last);
            var adds = new List<PolylineCurve>() { polylineCurves.First() };
            var i = 0;
            // At most Count − 1 passes, each trying to add one more curve after the first.
            for (var s = 0; s < polylineCurves.Count() - 1; s++)
            {
                // 寻找是否有终点命中
                var add = polylineCurves.FirstOrDefault(x =>
                    x.PointAtStart.EpsilonEquals(last.Last, tolerance) &&
                    !polylines[i].Contains(x.PointAtEnd) && !adds.Contains(x));
                // A match must start within tolerance of the open end and end on a point the chain
                // doesn't already have; that second test is exact coordinate equality.
                var s1 = add?.ToPolyline();
                if (s1 == null)
                {
                    // 寻找是否有起点命中
                    add = polylineCurves.FirstOrDefault(x =>
                        x.PointAtEnd.EpsilonEquals(last.Last, tolerance) &&
                        !polylines[i].Contains(x.PointAtStart) && !adds.Contains(x));
                    // A curve that ends at the open end is reversed so that its points go on in
                    // chain order.
                    s1 = add?.ToPolyline();
                    s1?.Reverse();
                }

                if (s1 == null)
                {
                    // 没有可以联系的线段，找下一个线段，新建polyline
                    add = polylineCurves.FirstOrDefault(x => !adds.Contains(x));
                    s1 = add?.ToPolyline();
                    if (s1 == null)
                    {
                        break;
                    }

                    polylines.Add(s1);
                    adds.Add(add);
                    last = s1;
                    i++;
                }
                else
                {
                    // A closed piece becomes a chain of its own, and the first unused curve after
                    // it starts yet another.
                    if (s1.IsClosed) // 如果是闭合的, 则创建一新的polyline
                    {
                        i++;
                        polylines.Add(s1);
                        adds.Add(add);

                        add = polylineCurves.FirstOrDefault(x => !adds.Contains(x));
                        s1 = add?.ToPolyline();
                        if (s1 == null)
                        {
                            break;
                        }

                        polylines.Add(s1);
                        adds.Add(add);
                        last = s1;
                        i++;
                    }
                    else
                    {
                        // Appends every point of the piece, including its first point that meets
                        // the open end.
                        polylines[i].AddRange(s1);
                        adds.Add(add);
                        last = s1;
                    }
                }
            }

            // The sequence is lazy, so colinear segments are merged into each chain only when it
            // is enumerated.
            return polylines.Select(x =>
            {
                x.MergeColinearSegments(angleTolerance, true);
                return new PolylineCurve(x);
            });
        }

        public static Plane GetPlane(this LineCurve lineCurve)
        {
            // A plane through the start point whose normal is the line's tangent, so it stands
            // perpendicular to the line.
            return new Plane(lineCurve.PointAtStart, lineCurve.TangentAtStart);
        }


        /// <summary>
        /// 两条折线中有一条线段完全相同的情况
        /// polyline1 被包含的线段
        /// </summary>
        /// <param name="polyline1"></param>
        /// <param name="polyline2"></param>
        /// <returns></returns>
        public static LineCurve GetOverLapPolyline(this Polyline polyline1, Polyline polyline2)
        {
            // Returns the first segment of polyline1 whose midpoint lies on polyline2 within
            // OnPolyLine's default tolerances, or null; only the midpoint is tested.
            foreach (var line in polyline1.GetSegments())
            {
                var midPoint = (line.From + line.To) / 2;
                if (polyline2.OnPolyLine(midPoint))
                {
                    return new LineCurve(line);
                }
            }

            return null;
        }

        public static LineCurve GetOverLapLine(this Polyline polyline1, Line line2)
        {
            // Same midpoint test against one line instead of a polyline.
            foreach (var line in polyline1.GetSegments())
            {
                var midPoint = (line.From + line.To) / 2;
                if (line2.OnLine(midPoint))
                {
                    return new LineCurve(line);
                }
            }

            return null;
        }

        public static PolylineCurve Offset2(this PolylineCurve curve, Plane plane, double offset, double angleTolerance)
        {
            // Orientation is fixed on the caller's curve before it is read, and merging colinear
            // segments first removes neighbours on one line, whose shifted copies would not meet
            // at a single point.
            curve.CounterClockwise();
            var polyline = curve.ToPolyline();
            polyline.MergeColinearSegments(angleTolerance, true);
            var lines = polyline.GetSegments();
            var vectors = new List<Vector3d>();
            var lines2 = new List<Line>();
            foreach (var line in lines)
            {
                var temp = new LineCurve(line);
                if (temp is null)
                {
                    continue;
                }

                var vector = temp.PointAtEnd - temp.PointAtStart;
                vector.Unitize();
                // Turning the unit direction +90° about the plane's Z puts a positive offset on
                // the left: (0,0)→(10,0) with offset 2 moves to y = 2.
                vector.Rotate(Math.PI / 2, plane.ZAxis);
                vectors.Add(vector);
                line.Transform(Transform.Translation(vector * offset));
                lines2.Add(line);
            }

            // 曲线第一个点和最后一个点不变
            var firstPoint = lines2[0].From;
            var lastPoint = (lines2[lines2.Count - 1]).To;
            var points = new List<Point3d> { firstPoint };
            for (var i = 0; i < lines2.Count - 1; i++)
            {
                // Neighbouring shifted segments are joined where their lines cross, read on the
                // first of them: for (0,0)→(10,0)→(10,10) at offset 1 the copies (0,1)-(10,1) and
                // (9,0)-(9,10) meet at (9,1), giving (0,1),(9,1),(9,10).
                var _ = Intersection.LineLine(lines2[i], lines2[i + 1], out var pa, out var pb);
                var a = lines2[i].PointAt(pa);
                points.Add(a);
            }

            points.Add(lastPoint);
            return new PolylineCurve(points);
        }

        public static PolylineCurve LineToContour(this PolylineCurve polylineCurve, Plane plane, double offset1,
            double offset2, double angleTolerance)
        {
            // Offsets the same path twice; the first call settles the curve's orientation, so the
            // second sees it unchanged.
            var a1 = polylineCurve.Offset2(plane, offset1, angleTolerance).ToPolyline();
            var a2 = polylineCurve.Offset2(plane, offset2, angleTolerance).ToPolyline();
            IList<Point3d> point1s = a1;
            IList<Point3d> point2s = a2;
            var points = new List<Point3d>();
            points.AddRange(point1s);
            // Walks out along the first offset and back along the reversed second, then repeats
            // the first point to close; offsets 1 and -1 on (0,0)→(10,0) give
            // (0,1),(10,1),(10,-1),(0,-1),(0,1), which is clockwise and gets reversed.
            point2s = point2s.Reverse().ToList();
            points.AddRange(point2s);
            points.Add(point1s.First());
            var curve = new PolylineCurve(points);
            if (curve.ClosedCurveOrientation() == CurveOrientation.Clockwise)
            {
                curve.Reverse();
            }

            return curve;
        }

        public static PolylineCurve Offset2(this PolylineCurve curve, Plane plane, double offset)
        {
            curve.CounterClockwise();
            var polyline = curve.ToPolyline();
            // Unlike the overload above, colinear merging uses angle tolerance 0 and leaves the
            // seam out.
            polyline.MergeColinearSegments(0, false);
            var lines = polyline.GetSegments();
            var vectors = new List<Vector3d>();
            var lines2 = new List<Line>();
            foreach (var line in lines)
            {
                var temp = new LineCurve(line);
                if (temp is null)
                {
                    continue;
                }

                var vector = temp.PointAtEnd - temp.PointAtStart;
                vector.Unitize();
                vector.Rotate(Math.PI / 2, plane.ZAxis);
                vectors.Add(vector);
                line.Transform(Transform.Translation(vector * offset));
                lines2.Add(line);
            }

            // 曲线第一个点和最后一个点不变
            var firstPoint = lines2[0].From;
            var lastPoint = lines2[lines2.Count - 1].To;
            var points = new List<Point3d> { firstPoint };
            for (var i = 0; i < lines2.Count - 1; i++)
            {
                var _ = Intersection.LineLine(lines2[i], lines2[i + 1], out var pa, out var pb);
                var a = lines2[i].PointAt(pa);
                points.Add(a);
            }

            points.Add(lastPoint);
            return new PolylineCurve(points);
        }

        public static PolylineCurve LineToContour(this PolylineCurve polylineCurve, Plane plane, int offset1,
            int offset2)
        {
            // Same band as the double overload above, built with the Offset2 overload that takes
            // no angle tolerance.
            var a1 = polylineCurve.Offset2(plane, offset1).ToPolyline();
            var a2 = polylineCurve.Offset2(plane, offset2).ToPolyline();
            IList<Point3d> point1s = a1;
            IList<Point3d> point2s = a2;
            var points = new List<Point3d>();
            points.AddRange(point1s);
            point2s = point2s.Reverse().ToList();
            points.AddRange(point2s);
            points.Add(point1s.First());
            var curve = new PolylineCurve(points);
            if (curve.ClosedCurveOrientation() == CurveOrientation.Clockwise)
            {
                curve.Reverse();
            }

            return curve;
        }

        public static bool Equal(this Vector3d curr, Vector3d another, int torlerance)
        {
            // Each component difference must be strictly below the integer tolerance, so a
            // tolerance of 0 never matches.
            if (Math.Abs(curr.X - another.X) < torlerance && Math.Abs(curr.Y - another.Y) < torlerance &&
                Math.Abs(curr.Z - another.Z) < torlerance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 延长线以按起点终点顺序的方向移动
        /// </summary>
        /// <param name="polylineCurve"></param>
        /// <param name="startLength"></param>
        /// <param name="endLength"></param>
        /// <returns></returns>
        public static Curve Extend2(this PolylineCurve polylineCurve, int startLength, int endLength)
        {
            // Moves the first point back along the unit start tangent and the last point forward
            // along the end tangent: (0,0)→(10,0)→(10,10) with 2 and 3 gives
            // (-2,0),(10,0),(10,13).
            var startPoint = polylineCurve.PointAtStart - polylineCurve.TangentAtStart * startLength;
            var endPoint = polylineCurve.PointAtEnd + polylineCurve.TangentAtEnd * endLength;
            var points = new List<Point3d> { startPoint };
            var points1 = polylineCurve.ToPolyline();
            // List.Remove drops the first point exactly equal to each end, so interior vertices
            // are kept as they are.
            points1.Remove(polylineCurve.PointAtStart);
            points1.Remove(polylineCurve.PointAtEnd);
            points.AddRange(points1);
            points.Add(endPoint);
            return new PolylineCurve(points);
        }

        public static void CounterClockwise(this PolylineCurve polylineCurve)
        {
            // Reverses in place only when the curve reads as clockwise in world XY; other curves
            // are left as they are.
            if (polylineCurve.ClosedCurveOrientation() == CurveOrientation.Clockwise)
            {
                polylineCurve.Reverse();
            }
        }

        /// <summary>
        /// 在 origin 中将 polylineCurve中所拥有的线段移除，如果 origin中有polylineCurve中没有的子线段一律移除
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="remove"></param>
        /// <returns></returns>
        public static PolylineCurve Remove(this PolylineCurve origin, PolylineCurve remove)
        {
            // Drops each segment of origin whose midpoint exactly equals a midpoint of a segment
            // of remove; the test is exact equality, not a tolerance.
            var result = new List<Point3d>();
            var removeLines = remove.ToPolyline().GetSegments();
            var originLines = origin.ToPolyline().GetSegments();
            var midPoints = new List<Point3d>();
            var remainlines = new List<Line>();
            foreach (var removeLine in removeLines)
            {
                midPoints.Add(removeLine.PointAtLength(removeLine.Length / 2));
            }

            foreach (var originLine in originLines)
            {
                var midPoint = originLine.PointAtLength(originLine.Length / 2);
                if (!midPoints.Contains(midPoint))
                {
                    remainlines.Add(originLine);
                }
            }

            foreach (var remainline in remainlines)
            {
                result.Add(remainline.From);
            }

            // Remaining segments are chained by their From points, so gaps where segments were
            // removed are bridged by straight jumps. With every segment removed, no point is left.
            if (remainlines.Any())
            {
                result.Add(remainlines.Last().To);
            }

            return new PolylineCurve(result);
        }

        public static Vector3d GetNormalVector(this Line line1, Line line2)
        {
            // Both lines are first made to run left to right, or upward when near vertical, so the
            // side test below does not depend on their input direction.
            line1 = line1.GetUnitlizeLine();
            line2 = line2.GetUnitlizeLine();
            var vector1 = line1.Direction;
            var vector2 = line2.To - line1.From;

            // When line2's end lies left of line1 the direction is turned clockwise: (0,0)-(10,0)
            // with line2 at y = 5 gives cross Z 50 and returns (0,-10), pointing away from line2
            // with line1's length.
            if (Vector3d.CrossProduct(vector1, vector2).Z > 0)
            {
                vector1.Rotate(-Math.PI / 2, Vector3d.ZAxis);
            }
            else
            {
                vector1.Rotate(Math.PI / 2, Vector3d.ZAxis);
            }

            return vector1;
        }

        public static bool IsVertical(this Line line)
        {
            // Within 45° of the Y direction counts as vertical, exactly 45° included, since the
            // sine must reach √2/2; a Z component also changes the angle.
            var angle = Vector3d.VectorAngle(line.Direction, Vector3d.XAxis);
            if (Math.Abs(Math.Sin(angle)) >= Math.Sqrt(2) / 2)
            {
                return true;
            }

            return false;
        }

        public static Vector3d GetUnitlizeLineVector(this Line line)
        {
            var temp = line.GetUnitlizeLine();
            var vector3d = temp.Direction;
            vector3d.Unitize();
            return vector3d;
        }

        /// <summary>
        /// Gives a direction rule: near-vertical lines point toward +Y, all others toward +X, and
        /// equal coordinates keep the input order.
        /// </summary>
        public static Line GetUnitlizeLine(this Line line)
        {
            var from = line.From;
            var to = line.To;
            if (line.IsVertical())
            {
                if (from.Y <= to.Y)
                {
                    return line;
                }

                return new Line(to, from);
            }
            else
            {
                if (from.X <= to.X)
                {
                    return new Line(from, to);
                }

                return new Line(to, from);
            }
        }

        /// <summary>
        /// Math.Exp(-6), about 0.0025, used by Dcmp when no tolerance is passed.
        /// </summary>
        private static readonly double eps = Math.Exp(-6);

        /// <summary>
        /// 计算浮点数f的相对符号,-1 or 0 or 1
        /// </summary>
        /// <param name="x">浮点数</param>
        /// <param name="tolerance">精度</param>
        /// <returns></returns>
        public static int Dcmp(this double x, double tolerance = -1)
        {
            // -1 marks "no tolerance" and switches to eps; Dcmp(0.001) gives 0, Dcmp(0.5, 1) gives
            // 0 and Dcmp(-3, 1) gives -1.
            if (tolerance == -1 && Math.Abs(x) < eps) return 0;
            if (tolerance != -1 && Math.Abs(x) < tolerance) return 0;
            return x < 0 ? -1 : 1;
        }

        /// <summary>
        /// 判断点p是否在线段l上,包括端点和部分浮点误差
        /// </summary>
        /// <param name="line"></param>
        /// <param name="q"></param>
        /// <returns></returns>
        public static bool OnLine(this Line line, Point3d q, double angleTolerance = 0.01, double tolerance = 1)
        {
            // True near either end, or when the vectors to the two ends are antiparallel within
            // the angle tolerance, which means q lies between them, or when q is within tolerance
            // of the finite segment.
            var start = line.From;
            var end = line.To;
            if (q.EpsilonEquals(start, tolerance) || q.EpsilonEquals(end, tolerance))
                return true;
            return (start - q).IsParallelTo(end - q, angleTolerance) == -1 ||
                   line.DistanceTo(q, true) < tolerance;
        }

        /// <summary>
        /// 两条线段是否重叠
        /// </summary>
        /// <param name="line"></param>
        /// <param name="other"></param>
        /// <returns></returns>
        public static bool IsOverLap(this Line line, Line other, double angleTolerance, double tolerance = 1)
        {
            // 首先判断两条线段的方向是否一致
            var unLine1 = line.GetUnitlizeLine();
            // After both lines are made to run one way, only same-direction parallels (result 1)
            // can overlap.
            var unLine2 = other.GetUnitlizeLine();
            if (unLine1.Direction.IsParallelTo(unLine2.Direction, angleTolerance) == 1)
            {
                // 方向一致
                if (unLine1.OnLine(unLine2.From, angleTolerance) &&
                    !unLine2.From.EpsilonEquals(unLine1.To, tolerance))
                {
                    return true;
                }

                // An end that only touches the other line's far end does not count, so
                // (0,0)-(10,0) and (10,0)-(20,0) don't overlap; this OnLine call uses its default
                // angle tolerance.
                return unLine1.OnLine(unLine2.To) && !unLine2.To.EpsilonEquals(unLine1.From, tolerance);
            }

            return false;
        }

        /// <summary>
        /// 点q是否在折线polyLine上
        /// </summary>
        /// <param name="polyLine"></param>
        /// <param name="q"></param>
        /// <returns></returns>
        public static bool OnPolyLine(this Polyline polyLine, Point3d q, double angleTolerance = 0.01,
            double tolerance = 1)
        {
            // True as soon as any segment holds the point under OnLine's tolerances.
            foreach (var line in polyLine.GetSegments())
            {
                if (line.OnLine(q, angleTolerance, tolerance))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 点q是否在多边形polyline内部或边上，多边形任三个点不在同一条线上
        /// </summary>
        /// <param name="polyLine"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool InPolyLine(this Polyline polyLine, Point3d point, double tolerance = 1,
            double angleTolerance = 0.01)
        {
            // Even-odd ray test toward +X in XY; a point on any edge within OnLine's tolerance
            // returns false at once.
            var lines = polyLine.GetSegments();
            if (lines == null)
            {
                return false;
            }

            var flag = false;
            foreach (var line in lines)
            {
                if (line.OnLine(point, angleTolerance))
                {
                    return false;
                }

                var start = line.From;
                var end = line.To;
                // An edge flips the flag when its ends lie on opposite sides of the point's Y and
                // its crossing X lies more than tolerance to the right; for square (0,0)-(10,10)
                // and point (5,5) only the right edge flips, giving true, and horizontal edges
                // fail the first test before the division.
                if ((start.Y - point.Y).Dcmp(tolerance) > 0 != (end.Y - point.Y).Dcmp(tolerance) > 0 &&
                    (point.X - (point.Y - start.Y) * (start.X - end.X) / (start.Y - end.Y) - start.X).Dcmp(tolerance) < 0)
                {
                    flag = !flag;
                }
            }

            return flag;
        }

        /// <summary>
        /// InPolyLine 更加一般性，不用任何假设
        /// </summary>
        /// <param name="polyLine"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool InPolyLineMoreGeneral(this Polyline polyLine, Point3d point, double tolerance = 1,
            double angleTolerance = 0.01)
        {
            // Fits a plane with tolerance 1 and maps a copy of the polygon, and the point passed
            // by value, onto WorldXY so the XY-only test works on tilted polygons; a non-planar
            // polyline gives false.
            if (polyLine.ToPolylineCurve().TryGetPlane(out var plane, 1))
            {
                var temp = new Polyline(polyLine);
                var transform = Transform.PlaneToPlane(plane, Plane.WorldXY);
                temp.Transform(transform);
                point.Transform(transform);
                return temp.InPolyLine(point, tolerance, angleTolerance);
            }

            return false;
        }

        public static Point3d GetMidPoint(this Line line)
        {
            return (line.From + line.To) / 2;
        }

        public static Line FindClosestParallelLine(this Line line, IEnumerable<Line> lines,
            double tolerance)
        {
            // Keeps lines whose unit tangent matches within tolerance per component, so opposite
            // directions are excluded; no candidate gives default(Line), and ties keep the first.
            var filterResult = lines
                .Where(x => x.UnitTangent.EpsilonEquals(line.UnitTangent, tolerance));
            if (!filterResult.Any())
                return default;
            var minDis = double.MaxValue;
            var closetLine = filterResult.First();
            foreach (var next in filterResult)
            {
                var dis = line.MinimumDistanceTo(next);
                if (dis < minDis)
                {
                    minDis = dis;
                    closetLine = next;
                }
            }

            return closetLine;
        }

        /// <summary>
        /// 曲线与弧形求交点
        /// Intersect the infinite line with a circle.
        /// </summary>
        /// <param name="line">The infinite line to intersect</param>
        /// <param name="arc">The arc to intersect.</param>
        /// <param name="point1">If there is at least one intersection, the first one will be here</param>
        /// <param name="t1">line parameter first intersection</param>
        /// <param name="point2">If there are 2 intersections, the second one will be here</param>
        /// <param name="t2">line parameter of second intersection</param>
        /// <returns>
        /// LineCircleIntersection.None: The infinite line and arc do not intersect at any point.
        /// LineCircleIntersection.Single: The infinite line meets the arc at one point. point1 will contain
        ///   the intersection point.
        /// LineCircleIntersection.Multiple: The infinite line intersects the arc at two points. Both point1 and point2 will
        ///   contain values.
        /// </returns>
        public static LineCircleIntersection LineArc(Line line, Arc arc, out double t1, out Point3d point1,
            out double t2,
            out Point3d point2)
        {
            // Intersects with the arc's full circle, then keeps only points at exactly zero
            // distance from their closest point on the arc.
            var circle = new Circle(arc);
            var result =
                Intersection.LineCircle(line, circle, out t1, out point1, out t2, out point2);
            switch (result)
            {
                case LineCircleIntersection.None:
                    return result;
                case LineCircleIntersection.Single:
                {
                    var p = arc.ClosestPoint(point1);
                    if ((point1 - p).Length == 0)
                    {
                        return result;
                    }
                    else
                    {
                        return LineCircleIntersection.None;
                    }
                }
                case LineCircleIntersection.Multiple:
                {
                    var p1 = arc.ClosestPoint(point1);
                    var p2 = arc.ClosestPoint(point2);
                    var v1 = point1 - p1;
                    var v2 = point2 - p2;
                    // When only the second point lies on the arc it is moved into point1 and t1,
                    // so a Single result always reports its point there.
                    if (v1.Length != 0 && v2.Length == 0)
                    {
                        point1 = point2;
                        t1 = t2;
                        return LineCircleIntersection.Single;
                    }

                    if (v1.Length == 0 && v2.Length != 0)
                    {
                        return LineCircleIntersection.Single;
                    }

                    if (v1.Length != 0 && v2.Length != 0)
                    {
                        return LineCircleIntersection.None;
                    }

                    return LineCircleIntersection.Multiple;
                }
                default:
                    return result;
            }
        }

        public static bool IsParallelTo(this Curve curve, Curve other)
        {
            // Only linear curves qualify; unit end tangents must match within 0.01 per component
            // in the same or opposite direction.
            if (!curve.IsLinear() || !other.IsLinear())
            {
                return false;
            }

            var v1 = curve.TangentAtEnd;
            v1.Unitize();
            var v2 = other.TangentAtEnd;
            v2.Unitize();
            var flag1 = v1.EpsilonEquals(v2, 0.01);
            var flag2 = v1.EpsilonEquals(-v2, 0.01);
            return flag1 || flag2;
        }

        public static Curve Simplify(this Curve curve)
        {
            // Merge option with the same fixed 1 and 0.01 arguments as the other Simplify
            // overload.
            return CurveCompute.Simplify(curve, CurveSimplifyOptions.Merge, 1, 0.01);
        }

        public static Curve ExtendByLength(this Curve curve, double startLength, double endLength)
        {
            // Works on the straight chord between the ends, so the result is a LineCurve whatever
            // the curve's shape.
            var line = new Line(curve.PointAtStart, curve.PointAtEnd);
            line.Extend(startLength, endLength);
            return new LineCurve(line);
        }

        public static Curve ExtendByPoint(this Curve curve, Point3d pt1, Point3d pt2)
        {
            // The result is the straight LineCurve from pt1 to pt2.
            return new LineCurve(pt1, pt2);
        }

        public static Curve Extend(this Curve curve, double t1, double t2)
        {
            // Joins the curve points at parameters t1 and t2 with a straight LineCurve.
            var pt1 = curve.PointAt(t1);
            var pt2 = curve.PointAt(t2);
            return new LineCurve(pt1, pt2);
        }

        #endregion

        #region Line

        /// <summary>
        /// 判断线段是否一侧方向
        /// </summary>
        /// <param name="lineA"></param>
        /// <param name="lineB"></param>
        /// <returns></returns>
        private static bool IsAtTwoSide(this Line lineA, Line lineB)
        {
            // Tells whether lineB's end points lie on opposite sides of the infinite line through
            // lineA, judged by the sign of the Z of a cross product with lineA's direction.
            var b1 = lineB.From - lineA.To;
            var b2 = lineB.To - lineA.To;
            var crossProdt1 = Vector3d.CrossProduct(b1, lineA.UnitTangent);
            var crossProdt2 = Vector3d.CrossProduct(b2, lineA.UnitTangent);
            // Both ends on lineA's line (within eps): the segments share a line, so they meet only
            // if lineB's projected parameters overlap lineA's 0 to 1 range.
            if (crossProdt1.Z.Dcmp() == 0 && crossProdt2.Z.Dcmp() == 0)
            {
                var t1 = lineA.ClosestParameter(lineB.From);
                var t2 = lineA.ClosestParameter(lineB.To);
                return Math.Max(t1, t2) >= 0 && Math.Min(t1, t2) <= 1;
            }

            // Opposite signs straddle the line, and an end lying exactly on it also counts.
            if (crossProdt1.Z > 0 && crossProdt2.Z < 0
                || crossProdt1.Z < 0 && crossProdt2.Z > 0
                || crossProdt1.Z == 0 || crossProdt2.Z == 0)
            {
                return true;
            }

            return false;
        }

        public static bool IsIntersect(this Line lineA, Line lineB)
        {
            // Each segment must straddle the other's line: (0,0)-(10,0) meets (5,-5)-(5,5), but
            // not (20,-5)-(20,5), because both ends of the first lie on one side of x = 20.
            if (IsAtTwoSide(lineA, lineB) && IsAtTwoSide(lineB, lineA))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}

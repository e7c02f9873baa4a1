/*
 * Cuts lines by a closed outline and tests simple line and rectangle shapes. TrimByContour first
 * asks OverLapByContour which parts of a line run along an outline edge and which lie off it. It
 * then splits the remaining pieces where they cross edges, and keeps each sub-piece by testing its
 * midpoint against the outline. PolylineTrimByContour applies this to every segment of a polyline.
 * ToRectangle3d and both IsParallel overloads compare unit direction vectors with a 0.01
 * tolerance.
 */
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Geometry {
    public static class LineExtend {
        /// <summary>
        /// 按轮廓线修剪一条线
        /// </summary>
        /// <param name="line"></param>
        /// <param name="polyline"></param>
        /// <param name="inner">裁剪后在轮廓内部还是外部</param>
        /// <returns></returns>
        public static List<Line> TrimByContour(this Line line, Polyline polyline,bool inner,bool containsOverLap) {
            if (polyline == null) {
                return new List<Line>();
            }
            // Merges colinear edges of the given polyline in place, so a straight run of several
            // edges is tested below as one edge.
            polyline.MergeColinearSegments(0.01, true);
            List<Line> trimResult = new List<Line>();
            List<Line> ignoreLines = new List<Line>();
            // With false, OverLapByContour returns the parts of the line that lie off the edges it
            // runs along, or nothing when it runs along no edge.
            List<Line> overLaps =line.OverLapByContour(polyline, false);
            if (containsOverLap) {
                List<Line> containsOverLaps = line.OverLapByContour(polyline, true);
                if (containsOverLaps.Count != 0) {
                    // On-edge parts go straight into the result, without the crossing and inside
                    // tests below.
                    trimResult.AddRange(containsOverLaps);
                }
            }
            // An empty result with no part on an edge means the line does not run along any edge,
            // so it is cut whole.
            if (overLaps.Count == 0 && line.OverLapByContour(polyline, true).Count == 0) {
                ignoreLines.Add(line);
            } else {
                // Only the off-edge parts go on to be cut. A line lying wholly on edges leaves
                // this list empty, so nothing more is added for it.
                ignoreLines.AddRange(overLaps);
            }
            // An open outline gives an empty result, which also drops any on-edge parts added
            // above.
            if (polyline.IsClosed) {
                List<Line> pLines = new List<Line>();
                // Edges are built from consecutive vertices; a closed polyline repeats its first
                // point at the end, so the last pair closes the loop.
                for (int i = 0; i < polyline.Count - 1; i++) {
                    pLines.Add(new Line(polyline[i], polyline[i + 1]));
                }
                foreach (var curLine in ignoreLines) {
                    List<double> crossParams = new List<double>();
                    foreach (var checkLine in pLines) {
                        // Intersects the finite segments with a tolerance of 1; step1 is the
                        // parameter on curLine, 0 at From and 1 at To.
                        if (Intersection.LineLine(curLine, checkLine, out var step1, out var step2, 1, true))
                        {
                            var crossPt = curLine.PointAt(step1);
                            // Crossings within 0.01 of an end of curLine are skipped because they
                            // would make near-zero-length pieces. A crossing within 0.01 of one
                            // already found counts once, as at a vertex where two edges meet.
                            if (crossPt.DistanceTo(curLine.From) > 0.01 && crossPt.DistanceTo(curLine.To) > 0.01 &&
                                !crossParams.Any(c => curLine.PointAt(c).DistanceTo(crossPt) <= 0.01)) {
                                crossParams.Add(step1);
                            }
                        }
                    }
                    if (crossParams.Count==0)
                    {
                        // With no crossing the piece lies wholly inside or outside, so its
                        // midpoint alone decides whether it is kept.
                        if (inner && CurveExtend.InPolyLineMoreGeneral(polyline, curLine.GetMidPoint(), 1, 0.01) ||
                            !inner && !CurveExtend.InPolyLineMoreGeneral(polyline, curLine.GetMidPoint(), 1, 0.01))
                        {
                            trimResult.Add(curLine);
                        }
                    } else
                    {
                        // Sorting the parameters orders the points from From to To, so consecutive
                        // points bound the pieces. Example: (0,0)–(10,0) against a square spanning
                        // x 2 to 8 crosses at 0.2 and 0.8, giving pieces 0–2, 2–8 and 8–10. With
                        // inner true, only 2–8 is kept, since its midpoint at x 5 is inside.
                        crossParams.Sort();
                        var pt = crossParams.Select(x => curLine.PointAt(x)).ToList();
                        for (int i = 0; i < pt.Count; i++) {
                            Line tempLine = i == 0 ? new Line(curLine.From , pt[i]) : new Line(pt[i-1] , pt[i] );
                            // The two conditions exclude each other, so only the one matching
                            // inner can pass for a piece.
                            trimResult.AddIf(x => (inner && CurveExtend.InPolyLineMoreGeneral(polyline, x.GetMidPoint(), 1, 0.01)), tempLine);
                            trimResult.AddIf(x => !inner && !CurveExtend.InPolyLineMoreGeneral(polyline, x.GetMidPoint(), 1, 0.01), tempLine);
                        }
                        // The loop stops at the last crossing, so the piece from there to To is
                        // handled here.
                        Line tempLine2 = new Line(pt.Last() , curLine.To);
                        trimResult.AddIf(x => (inner && CurveExtend.InPolyLineMoreGeneral(polyline, x.GetMidPoint(), 1, 0.01)), tempLine2);
                        trimResult.AddIf(x => !inner && !CurveExtend.InPolyLineMoreGeneral(polyline, x.GetMidPoint(), 1, 0.01), tempLine2);
                    }
                }
                return trimResult;
            } else {
                return new List<Line>();
            }
        }

        /// <summary>
        /// 求线段和轮廓线的重合部分
        /// </summary>
        /// <param name="line"></param>
        /// <param name="polyline"></param>
        /// <param name="containsOverLap">重合部分是否保留</param>
        /// <returns></returns>
        public static List<Line> OverLapByContour(this Line line, Polyline polyline, bool containsOverLap) {
            if (polyline == null) {
                return new List<Line>();
            }
            polyline.MergeColinearSegments(0.01, true);
            List<Line> lines = new List<Line>();
            for (int i = 0; i < polyline.Count - 1; i++) {
                lines.Add(new Line(polyline[i], polyline[i + 1]));
            }
            List<Line> overLapCrv = new List<Line>();
            foreach (var item in lines) {
                // Uses closest points on the unbounded edge line. If both ends of the line are
                // within 1 unit (squared distance under 1), the line lies along that edge's line,
                // even where it reaches past the edge.
                Point3d p = item.ClosestPoint(line.From, false);
                Point3d p2 = item.ClosestPoint(line.To, false);
                if (p.DistanceToSquared(line.From) < 1 && p2.DistanceToSquared(line.To) < 1) {
                    overLapCrv.Add(item);
                }
            }
            // A line along no edge gives an empty list for both values of containsOverLap.
            if (overLapCrv.Count > 0) {
                Vector3d v1 = overLapCrv[0].To - overLapCrv[0].From;
                Vector3d v2 = new Vector3d(v1);
                v2.Rotate(Math.PI / 2, Plane.WorldXY.ZAxis);
                // Builds a frame at the first collected edge's start with X along that edge, so
                // all collected edges and the line lie near the X axis and can be compared as X
                // intervals.
                Plane pl = new Plane(overLapCrv[0].From, v1, v2);
                Transform t = Transform.PlaneToPlane(pl, Plane.WorldXY);
                Transform tInverse = Transform.PlaneToPlane(Plane.WorldXY, pl);
                Line l1 = new Line(line.From, line.To);
                l1.Transform(t);
                // The interval keeps the line's direction; it is decreasing when the line runs
                // against the first edge.
                Interval lineInt = new Interval(l1.FromX, l1.ToX);
                List<Interval> overLapInt = new List<Interval>();
                foreach (var item in overLapCrv) {
                    Line l2 = new Line(item.From, item.To);
                    l2.Transform(t);
                    Interval overlapInt = new Interval(l2.FromX, l2.ToX);
                    // Keeps only the part of each edge that the line covers. Edges on the same
                    // line but beside the segment give no valid intersection and are dropped.
                    Interval resultInt = Interval.FromIntersection(lineInt, overlapInt);
                    if (resultInt.IsValid) {
                        overLapInt.Add(resultInt);
                    }
                }
                if (overLapInt.Count > 0) {
                    //接着针对我的方案里为什么存在这样的集合，如:100～300,200～400,300～500,即相互之间有交集。
                    overLapInt.Sort((a, b) => (int)Math.Ceiling(a.Min - b.Min));
                    if (lineInt.IsDecreasing) {
                        overLapInt.Reverse();
                    }
                    if (overLapInt.Count > 1) {
                        List<Interval> tempIntervals = new List<Interval>();
                        Interval tempInterval = overLapInt[0];
                        // Merges neighbours that intersect. For the note's example, 100–300 and
                        // 200–400 share 200–300 and become 100–400. That shares 300–400 with
                        // 300–500, giving one interval 100–500.
                        for (int i = 1; i < overLapInt.Count; i++) {
                            if (Interval.FromIntersection(tempInterval, overLapInt[i]).IsValid) {
 
                                Interval newInterval = Interval.FromUnion(tempInterval, overLapInt[i]);
                                if (newInterval.IsValid) {
                                    tempInterval = newInterval;
                                }
                            } else {
                                tempIntervals.Add(tempInterval);
                                tempInterval = overLapInt[i];
                            }
                        }
                        tempIntervals.Add(tempInterval);
                        overLapInt = tempIntervals;
                    }
                    List<Line> lineOverlapCrv = new List<Line>();
                    foreach (var item in overLapInt) {
                        // Rebuilt on the X axis with Y and Z at 0, which drops any small offset of
                        // the line from the edge; the flip keeps each part running like the line.
                        Line tempLine = new Line(new Point3d(item.Min, 0, 0), new Point3d(item.Max, 0, 0));
                        //处理一下方向问题
                        if (lineInt.IsDecreasing) {
                            tempLine.Flip();
                        }
                        lineOverlapCrv.Add(tempLine);
                    }
                    // With true, the on-edge parts are returned after mapping back to world
                    // coordinates.
                    if (containsOverLap) {
                        for (int i1 = 0; i1 < lineOverlapCrv.Count; i1++) {
                            Line l2 = lineOverlapCrv[i1];
                            l2.Transform(tInverse);
                            lineOverlapCrv[i1] = l2;
                        }
                        return lineOverlapCrv;
                    }
                    List<Line> addLines = new List<Line>();
                    Point3d p1 = l1.From;
                    Point3d p2 = lineOverlapCrv[0].From;
                    // Walks the gaps from the line's start to the first part, between each part's
                    // end and the next part's start, then from the last end to the line's end.
                    // Gaps of 1 unit or less are dropped. Example: a line over X 0–10 with one
                    // part 2–8 gives 0–2 and 8–10.
                    for (int i = 0; i < lineOverlapCrv.Count; i++) {
                        if (p1.DistanceTo(p2) > 1) {
                            addLines.Add(new Line(new Point3d(p1.X, 0, 0), new Point3d(p2.X, 0, 0)));
                        }
                        p1 = lineOverlapCrv[i].To;
                        p2 = i + 1 == lineOverlapCrv.Count ? l1.To : lineOverlapCrv[i + 1].From;
                    }
                    if (p1.DistanceTo(p2) > 1) {
                        addLines.Add(new Line(new Point3d(p1.X, 0, 0), new Point3d(p2.X, 0, 0)));
                    }
                    // Maps the off-edge parts back to world coordinates.
                    for (int i1 = 0; i1 < addLines.Count; i1++) {
                        Line l2 = addLines[i1];
                        l2.Transform(tInverse);
                        addLines[i1] = l2;
                    }
                    return addLines;
                }
            }
            return new List<Line>();
        }



        /// <summary>
        /// Trims each segment of pl with TrimByContour and joins the results in segment order; a
        /// null or invalid pl gives an empty list.
        /// </summary>
        public static List<Line> PolylineTrimByContour(this Polyline pl,Polyline polyline, bool inner,bool contanisOverLap) {
            if (pl != null && pl.IsValid) {
                List<Line> trims = new List<Line>();
                for (int i = 0; i < pl.Count-1; i++) {
                    List<Line> ls = new Line(pl[i], pl[i + 1]).TrimByContour(polyline, inner, contanisOverLap);
                    if (ls.Count!=0) {
                        trims.AddRange(ls);
                    }
                }
                return trims;
            } else {
                return new List<Line>();
            }
        }

        /// <summary>
        /// 将闭合的正交折线转成矩形，若误差过大则无法转换
        /// </summary>
        /// <param name="polyline"></param>
        /// <param name="rectangle3d"></param>
        /// <returns></returns>
        public static bool ToRectangle3d(this Polyline polyline, out Rectangle3d rectangle3d) {
            // The out value stays a default rectangle whenever false is returned.
            rectangle3d = new Rectangle3d();
            if (!polyline.IsClosed) {
                return false;
            }
            // Converting to a curve and back yields a separate polyline, so the merge here leaves
            // the input's points as they were.
            if (polyline.ToPolylineCurve().TryGetPolyline(out var pl)) {
                pl.MergeColinearSegments(0.01, true);
                List<Line> lines = new List<Line>();
                for (int i = 0; i < pl.Count-1; i++) {
                        Line l = new Line(pl[i], pl[i + 1]);
                        lines.Add(l);
                    }
                    // Exactly four sides must remain after merging.
                    if (lines.Count==4) {
                        List<Vector3d> vectors = new List<Vector3d>();
                        for (int i = 0; i<lines.Count;i++) {
                            Vector3d v = lines[i].Direction;
                            v.Unitize();
                            vectors.Add(v);
                        }
                        // Opposite sides must be parallel either way round, with unit vectors
                        // equal within 0.01 per component. Sides 0 and 1 must also be
                        // perpendicular, with a dot product under 0.01.
                        if (vectors[0].EpsilonEquals(vectors[2],0.01) || Vector3d.Negate(vectors[0]).EpsilonEquals(vectors[2], 0.01)) {
                            if (vectors[1].EpsilonEquals(vectors[3],0.01) || Vector3d.Negate(vectors[1]).EpsilonEquals(vectors[3], 0.01)) {
                                if (Math.Abs(Vector3d.Multiply(vectors[0],vectors[1]) - 0) < 0.01){
                                    // Side 3 ends at the start of side 0, so reversed it points
                                    // from that corner along the rectangle's second edge. With
                                    // side 0 as X this sets the plane, and the lengths of sides 0
                                    // and 3 give width and height.
                                    Vector3d v = lines[3].Direction;
                                    v.Reverse();
                                    Plane pl1 = new Plane(lines[0].From, lines[0].Direction, v);
                                    rectangle3d = new Rectangle3d(pl1,lines[0].Length, lines[3].Length);
                                    return true;
                                }
                            }
                        }

                    }
            }
            return false;
        }
        /// <summary>
        /// 判断两条线是否平行两个
        /// </summary>
        /// <param name="line"></param>
        /// <param name="another"></param>
        /// <param name="strict">为真代表同向平行轴，为假代表正反平行轴</param>
        /// <returns></returns>
        public static bool IsParallel(this Line line, Line another,bool strict) {
            // Compares unit directions within 0.01 per component; with strict false, opposite
            // directions also count.
            Vector3d v1 = line.Direction;
            Vector3d v2 = another.Direction;
            v1.Unitize();
            v2.Unitize();
            if (strict) {
                return v1.EpsilonEquals(v2, 0.01);
            } else {
                return v1.EpsilonEquals(v2,0.01) || Vector3d.Negate(v1).EpsilonEquals(v2,0.01);
            }
        }
        /// <summary>
        /// 将一个方向向量转为线段，判定是否平行
        /// </summary>
        /// <param name="line"></param>
        /// <param name="direction"></param>
        /// <param name="strict">为真代表同向平行轴，为假代表正反平行轴</param>
        /// <returns></returns>
        public static bool IsParallel(this Line line, Vector3d direction, bool strict) {
            // Same test as the Line overload, with the given vector in place of a second line's
            // direction.
            Vector3d v1 = line.Direction;
            Vector3d v2 = direction;
            v1.Unitize();
            v2.Unitize();
            if (strict) {
                return v1.EpsilonEquals(v2, 0.01);
            } else {
                return v1.EpsilonEquals(v2, 0.01) || Vector3d.Negate(v1).EpsilonEquals(v2, 0.01);
            }
        }
    }
}

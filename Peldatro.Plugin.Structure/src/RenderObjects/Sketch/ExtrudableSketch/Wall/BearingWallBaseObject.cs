/*
 * Turns wall edge lines into wall centerlines, and snaps start and end points to nearby bearing
 * walls while the user draws or drags grips. GetBaseCurves groups the lines by direction key from
 * AngleVsXAxis and passes each group to GetAdjacentLinePairs. That method pairs the edges with the
 * help of IsCollineation and GetLapLine. For each pair, GetBaseCurves joins the midpoints of the
 * two end connectors into a centerline at floor elevation. OnMouseMove and the two grip handlers
 * share the _startPoint, _endPoint, _isStartSet and _isGrip state. The grip handlers then call
 * Clear and Build so the wall is rebuilt from the new points.
 */
using Rhino.Display;
using Rhino.Geometry;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Input.Custom;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Geometry;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.UI.UserControls;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Wall
{
    public abstract class BearingWallBaseObject : Peldatro.Plugin.Sketch.RenderObjects.WallBaseObject
    {
        /// <summary>
        /// Two edge lines whose centerline becomes one wall. SetPoint stays default (the origin)
        /// unless an edge was split at a junction, in which case it is the junction centre where
        /// the centerline must end.
        /// </summary>
        private struct LinePair
        {
            public Line Line1;
            public Line Line2;
            public Point3d SetPoint;
        }
        /// <summary>
        /// Snap radius for attaching start points and grip points to an existing wall end.
        /// End-point snapping in OnMouseMove uses a fixed 50 instead.
        /// </summary>
        int pointFindTolerance = 10;

        /// <summary>
        /// Grouping key: direction angle to X folded into [0, π) and rounded to two places, so a
        /// line and its reverse share a key while lines mirrored about the Y axis do not.
        /// </summary>
        double AngleVsXAxis(Vector3d v)
        {
            // Atan2 returns a value in (-π, π], and adding π to negatives folds opposite
            // directions together. Example: (0,-1) gives -π/2, which becomes π/2, key 1.57, the
            // same as (0,1).
            var angle = Math.Atan2(v.Y, v.X);
            if (angle < 0) angle += Math.PI;
            var key = Math.Round(angle, 2);
            // Example: (-1,0) gives π, which rounds to 3.14 and maps to 0, matching (1,0). Angles
            // just below π that round to 3.14 also join key 0.
            return key >= Math.Round(Math.PI, 2) ? 0 : key;
        }

        /// <summary>
        /// Takes the first remaining line and collects the other lines within 201: the endpoint gap
        /// for collinear lines, the minimum distance for offset ones. It then emits pairs by match
        /// count. Zero matches, or more than two, give no pair. Lines are consumed through Except
        /// into new lists, so the caller's list is left unchanged.
        /// </summary>
        List<LinePair> GetAdjacentLinePairs(List<Line> lines)
        {
            var linePairs = new List<LinePair>();
                        
            // The loop ends because every pass removes at least the current line.
            while (lines.Any())
            {
                var line = lines.First();
                List<LinePair> subItems = new List<LinePair>();
                var matchLines = new List<Line>();
                for (int i = 1; i < lines.Count; i++)
                {
                    if (IsCollineation(line, lines[i]))
                    {
                        // Example: line (0,0)-(1000,0) and a match at (1200,0)-(2000,0) give a lap
                        // line (1000,0)-(1200,0) of length 200. That is within 201, so the two
                        // count as a gap in one wall edge.
                        var lapLine = GetLapLine(line, lines[i]);
                        if (lapLine.Length <= 201)
                        {
                            matchLines.Add(lines[i]);
                        }
                    }
                    else
                    {
                        var other = lines[i];
                        // Lines in one direction group are parallel, so a non-collinear line is an
                        // offset edge, and this distance is the spacing between the edges.
                        if (other.MinimumDistanceTo(line) <= 201)
                        {
                            matchLines.Add(lines[i]);
                        }
                    }
                }
                // 匹配到一个，其中一条线对另一条线直接为延长体
                if (matchLines.Count == 1)
                {
                    Line line1;
                    Line line2;

                    // IsParallelTo returns 1 for the same direction and -1 for the opposite one.
                    // Joining From to From only when directions agree keeps the two connectors
                    // from crossing.
                    if (line.UnitTangent.IsParallelTo(matchLines[0].UnitTangent) == 1)
                    {
                        line1 = new Line(line.From, matchLines[0].From);
                        line2 = new Line(line.To, matchLines[0].To);
                    }
                    else
                    {
                        line1 = new Line(line.From, matchLines[0].To);
                        line2 = new Line(line.To, matchLines[0].From);
                    }

                    // Both connectors must be under 600. Otherwise the match is cleared, so it is
                    // not removed below and stays available for a later pass.
                    if (line1.Length < 600 && line2.Length < 600)
                    {
                        var set = new LinePair
                        {
                            Line1 = line,
                            Line2 = matchLines[0],
                        };
                        subItems.Add(set);
                    }
                    else
                    {
                        matchLines.Clear();
                    }
                }
                else if (matchLines.Count == 2)
                {
                    // 存在一个一端与 matchlines[0] 共线，另一端与 matchlines[1] 共线的线段
                    if (IsCollineation(line, matchLines[0]))
                    {
                        // The gap midpoint is projected onto the offset edge, treated as an
                        // infinite line (false), and the halfway point becomes the shared junction
                        // centre. Example: line (0,0)-(1000,0), matchLines[0] (1200,0)-(2000,0)
                        // and matchLines[1] (0,200)-(2000,200) give lapPoint (1100,0), projection
                        // (1100,200) and myPoint (1100,100).
                        var lapPoint = GetLapLine(line, matchLines[0]).GetMidPoint();
                        var myFirstPoint = matchLines[1].ClosestPoint(lapPoint, false);
                        var myFirstCurve = new LineCurve(matchLines[1]);
                        myFirstCurve.ClosestPoint(myFirstPoint, out var t1);
                        var delta1 = lapPoint - myFirstPoint;
                        var myPoint = myFirstPoint + delta1 / 2;
                        // Split gives two pieces only when t lies strictly inside the edge.
                        // Otherwise no pair is added, but all the matched lines are still removed
                        // below.
                        var curves = myFirstCurve.Split(t1);
                        if (curves != null && curves.Count() == 2)
                        {
                            var line1 = new Line(curves[0].PointAtStart, curves[0].PointAtEnd);
                            var line2 = new Line(curves[1].PointAtStart, curves[1].PointAtEnd);

                            var distance1 = line1.GetMidPoint() - line.GetMidPoint();
                            var distance2 = line1.GetMidPoint() - matchLines[0].GetMidPoint();
                            
                            // Each half of the split edge is paired with whichever edge has the
                            // nearer midpoint. Continuing the example, (0,200)-(1100,200) has
                            // midpoint (550,200), which is about 206 from line's midpoint and
                            // about 1069 from matchLines[0]'s, so it pairs with line.
                            if(distance1.Length < distance2.Length)
                            {
                                subItems.Add(new LinePair { Line1 = line1, Line2 = line, SetPoint = myPoint });
                                subItems.Add(new LinePair { Line1 = line2, Line2 = matchLines[0], SetPoint = myPoint });
                            }
                            else
                            {
                                subItems.Add(new LinePair { Line1 = line1, Line2 = matchLines[0], SetPoint = myPoint });
                                subItems.Add(new LinePair { Line1 = line2, Line2 = line, SetPoint = myPoint });
                            }
                        }
                    }
                    else if (IsCollineation(line, matchLines[1]))
                    {
                        // Same construction as above, with matchLines[1] as the collinear partner
                        // and matchLines[0] as the edge that gets split.
                        var lapPoint = GetLapLine(line, matchLines[1]).GetMidPoint();
                        var mySecondPoint = matchLines[0].ClosestPoint(lapPoint, false);
                        var mySecondCurve = new LineCurve(matchLines[0]);
                        mySecondCurve.ClosestPoint(mySecondPoint, out var t2);
                        var curves = mySecondCurve.Split(t2);
                        var delta2 = lapPoint - mySecondPoint;
                        var myPoint = mySecondPoint + delta2 / 2;
                        if (curves != null && curves.Count() == 2)
                        {
                            var line1 = new Line(curves[0].PointAtStart, curves[0].PointAtEnd);
                            var line2 = new Line(curves[1].PointAtStart, curves[1].PointAtEnd);

                            var distance1 = line1.GetMidPoint() - line.GetMidPoint();
                            var distance2 = line1.GetMidPoint() - matchLines[1].GetMidPoint();

                            if (distance1.Length < distance2.Length)
                            {
                                subItems.Add(new LinePair { Line1 = line1, Line2 = line, SetPoint = myPoint });
                                subItems.Add(new LinePair { Line1 = line2, Line2 = matchLines[1], SetPoint = myPoint });
                            }
                            else
                            {
                                subItems.Add(new LinePair { Line1 = line1, Line2 = matchLines[1], SetPoint = myPoint });
                                subItems.Add(new LinePair { Line1 = line2, Line2 = line, SetPoint = myPoint });
                            }
                        }
                    }
                    else  //存在两个不共线的线段。
                    {
                        // Here the two matches are collinear with each other across a gap on the
                        // far side, so the current line is the edge that is split at the
                        // projection of their gap midpoint.
                        var lapPoint = GetLapLine(matchLines[0], matchLines[1]).GetMidPoint();
                        var myMidPoint = line.ClosestPoint(lapPoint, false);
                        var myMidCurve = new LineCurve(line);
                        myMidCurve.ClosestPoint(myMidPoint, out var t3);
                        var curve = myMidCurve.Split(t3);
                        var delta3 = lapPoint - myMidPoint;
                        var myPoint = myMidPoint + delta3 / 2;
                        if (curve != null && curve.Count() == 2)
                        {
                            var line1 = new Line(curve[0].PointAtStart, curve[0].PointAtEnd);
                            var line2 = new Line(curve[1].PointAtStart, curve[1].PointAtEnd);

                            var distance1 = line1.GetMidPoint() - matchLines[0].GetMidPoint();
                            var distance2 = line1.GetMidPoint() - matchLines[1].GetMidPoint();

                            if (distance1.Length < distance2.Length)
                            {
                                subItems.Add(new LinePair { Line1 = line1, Line2 = matchLines[0], SetPoint = myPoint });
                                subItems.Add(new LinePair { Line1 = line2, Line2 = matchLines[1], SetPoint = myPoint });
                            }
                            else
                            {
                                subItems.Add(new LinePair { Line1 = line1, Line2 = matchLines[1], SetPoint = myPoint });
                                subItems.Add(new LinePair { Line1 = line2, Line2 = matchLines[0], SetPoint = myPoint });
                            }                            
                        }                                                                            
                    }       
                }                
                // 是对匹配线段的处理，筛选；
                if (matchLines.Any())
                {
                    lines = lines.Except(matchLines).ToList();
                }
                // 是对当前线段的处理，筛选
                lines = lines.Except(new List<Line> { line }).ToList();
                linePairs.AddRange(subItems);
            }
            return linePairs;
        }
        /// <summary>
        /// 是否共线
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        bool IsCollineation(Line line1,Line line2)
        {
            // Lines in the same group are already parallel, so testing whether the From-to-From
            // vector runs along line1 separates collinear lines from offset ones.
            return (line2.From-line1.From).IsParallelTo(line1.UnitTangent)!=0;
        }

        /// <summary>
        /// 获取两条线最近端点之间的连线
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        Line GetLapLine(Line line1, Line line2)
        {
            // First picks the end of line1 nearer to line2.From (a tie goes to To), then the end
            // of line2 nearer to that point.
            var length1 = (line1.From - line2.From).Length;
            var length2 = (line1.To - line2.From).Length;
            if (length1 < length2)
            {
                if ((line1.From - line2.From).Length < (line1.From - line2.To).Length)
                {
                    return new Line(line1.From, line2.From);
                }
                else
                {
                    return new Line(line1.From, line2.To);
                }
            }
            if ((line1.To - line2.From).Length < (line1.To - line2.To).Length)
            {
                return new Line(line1.To, line2.From);
            }
            else
            {
                return new Line(line1.To, line2.To);
            }
        }

        /// <summary>
        /// Example: edges (0,0)-(3000,0) and (0,200)-(3000,200) point the same way. They form
        /// connectors with midpoints (0,100) and (3000,100), which give the centerline
        /// (0,100)-(3000,100) at the floor elevation.
        /// </summary>
        protected Curve[] GetBaseCurves(List<Line> lines, FloorData typicalFloor)
        {
            var group = lines.GroupBy(x=> AngleVsXAxis(x.UnitTangent));

            var curves = new List<Curve>();
            foreach (var item1 in group)
            {
                var pairs = GetAdjacentLinePairs(item1.ToList());
                foreach (var pair in pairs)
                {
                    var line1 = pair.Line1;
                    var line2 = pair.Line2;

                    Line line;
                    Line line12;
                    // Same orientation rule as in GetAdjacentLinePairs, so each connector joins
                    // facing ends.
                    if (line1.UnitTangent.IsParallelTo(line2.UnitTangent) == 1)
                    {
                        line = new Line(line1.From, line2.From);
                        line12 = new Line(line1.To, line2.To);
                    }
                    else
                    {
                        line = new Line(line1.From, line2.To);
                        line12 = new Line(line1.To, line2.From);
                    }
                    var point1 = line.GetMidPoint();
                    var point2 = line12.GetMidPoint();
                    // default(Point3d) is the origin, so a junction exactly at (0,0,0) is treated
                    // as unset. Otherwise the nearer midpoint is moved to the junction so the two
                    // split walls meet there.
                    if(pair.SetPoint!=default(Point3d))
                    {
                        if((point1-pair.SetPoint).Length <(point2-pair.SetPoint).Length)
                        {
                            point1 = pair.SetPoint;
                        }
                        else
                        {
                            point2 = pair.SetPoint;
                        }
                    }
                    point1.Z = typicalFloor.Elevation;
                    point2.Z = typicalFloor.Elevation;
                    var curve = new LineCurve(point1, point2);
                    // Subtracts the CAD grid origin. Value throws while the origin is unset, so
                    // callers must wait until it has a value.
                    curve.Translate(Point3d.Origin - Workspace.Instance.CADGridOrigin.Value);
                    curves.Add(curve);
                }
            }

            return curves.ToArray();
        }

        /// <summary>
        /// Before the start is set, each move updates _startPoint; afterwards it updates _endPoint.
        /// Either way the point snaps to a bearing wall near the cursor when FindBearingWall
        /// returns one.
        /// </summary>
        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);

            if (_isStartSet)
            {
                var wallOutputDto = SketchPlugin.FindBearingWall(e.CurrentPoint, 0, 200);
                if (wallOutputDto != null)  //id为0查询构建文件下的
                {
                    // End ends snap within 50, and the start is tested first, so the start wins
                    // when both ends are within range.
                    if ((e.CurrentPoint - wallOutputDto.BaseCurve.PointAtStart).Length < 50)
                    {
                        _endPoint = wallOutputDto.BaseCurve.PointAtStart.Round(0);
                    }
                    else if ((e.CurrentPoint - wallOutputDto.BaseCurve.PointAtEnd).Length < 50)
                    {
                        _endPoint = wallOutputDto.BaseCurve.PointAtEnd.Round(0);
                    }
                    else
                    {
                        wallOutputDto.BaseCurve.ClosestPoint(e.CurrentPoint, out var t);
                        _endPoint = wallOutputDto.BaseCurve.PointAt(t).Round(0);
                        this.WallLengthTip(_startPoint, _endPoint, false);
                    }
                }
                else
                {
                    // With no wall nearby, the end point is whatever WallLengthTip returns for the
                    // cursor position.
                    _endPoint = WallLengthTip(this._startPoint, e.CurrentPoint).Round(0);
                }
            }
            else
            {
                var wallOutputDto = SketchPlugin.FindBearingWall(e.CurrentPoint, 0, 200);
                if (wallOutputDto != null)  //id为0查询构建文件下的
                {
                    if ((e.CurrentPoint - wallOutputDto.BaseCurve.PointAtStart).Length < this.pointFindTolerance)
                    {
                        _startPoint = wallOutputDto.BaseCurve.PointAtStart.Round(0);
                    }
                    else if ((e.CurrentPoint - wallOutputDto.BaseCurve.PointAtEnd).Length < this.pointFindTolerance)
                    {
                        _startPoint = wallOutputDto.BaseCurve.PointAtEnd.Round(0);
                    }
                    else
                    {
                        //DynamicLocate 动态寻址 
                        var snapPoint = wallOutputDto.DynamicLocate(e, MouseLocateDirectionType.Both);
                        wallOutputDto.BaseCurve.ClosestPoint(snapPoint, out var t);
                        _startPoint = wallOutputDto.BaseCurve.PointAt(t).Round(0);
                    }
                }
                else
                {
                    _startPoint = e.CurrentPoint.Round(0);
                }
            }            
        }

        /// <summary>
        /// Input must be a WallBaseInputDto, or the as-cast gives null and reading BaseCurve
        /// throws. Only the start moves, the end is kept from the current base curve, and the
        /// points are set before Clear and Build regenerate the wall. Unlike OnMouseMove, these
        /// points are not rounded.
        /// </summary>
        public override void StartPointGripHandler(Point3d original, Point3d point)
        {
            _isStartSet = true;
            _isGrip = true;

            var wallInputDto = Input as WallBaseInputDto;
            if (wallInputDto.BaseCurve != null)
            {
                var nearWallDto = SketchPlugin.FindBearingWall(point, this.Input.Id);
                if (nearWallDto != null)
                {
                    if ((point - nearWallDto.BaseCurve.PointAtStart).Length < pointFindTolerance)
                    {
                        this._startPoint = nearWallDto.BaseCurve.PointAtStart;
                    }
                    else
                    {
                        if ((point - nearWallDto.BaseCurve.PointAtEnd).Length < pointFindTolerance)
                        {
                            this._startPoint = nearWallDto.BaseCurve.PointAtEnd;
                        }
                        else
                        {                            
                            this._startPoint = point;
                        }
                    }
                }
                else
                {
                    this._startPoint = point;
                }
                _endPoint = wallInputDto.BaseCurve.PointAtEnd;
                this.Clear();
                this.Build();
            }            
        }
        /// <summary>
        /// Mirror of StartPointGripHandler for the end point. Here the flags are set only when a
        /// base curve exists, and the wall lookup passes no id.
        /// </summary>
        public override void EndPointGripHandler(Point3d original, Point3d point)
        {
            var wallInputDto = Input as WallBaseInputDto;
            if (wallInputDto.BaseCurve != null)
            {
                this._isStartSet = true;
                this._isGrip = true;
                var nearWallDto = SketchPlugin.FindBearingWall(point);
                if (nearWallDto != null)
                {
                    if ((point - nearWallDto.BaseCurve.PointAtStart).Length < pointFindTolerance)
                    {
                        this._endPoint = nearWallDto.BaseCurve.PointAtStart;
                    }
                    else
                    {
                        if ((point - nearWallDto.BaseCurve.PointAtEnd).Length < pointFindTolerance)
                        {
                            this._endPoint = nearWallDto.BaseCurve.PointAtEnd;
                        }
                        else
                        {
                            this._endPoint = point;
                        }
                    }
                }
                else
                {
                    this._endPoint = point;
                }
                this._startPoint = wallInputDto.BaseCurve.PointAtStart;
                this.Clear();
                this.Build();
            }
        }
    }
}

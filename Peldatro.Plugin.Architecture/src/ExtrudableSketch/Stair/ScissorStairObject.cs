/*
 * Draws the preview of a scissor stair: two parallel flights separated by a well, with an end
 * landing at each end of the run. Build sets the input's plane from GetPlane, runs the base build
 * and adds the landing and flight outlines. It then draws the half-flights with their tread lines
 * and halfway landings on one side and appends a half-turned copy for the opposite side.
 * GenerateGoUpGuideCurve fills _goUpGuideCurves with start and end arrows, which Build appends
 * after the copy. CheckParameters reports the last invalid setting through ErrorMsg.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Rhino;
using Rhino.Collections;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Stair
{
    public class ScissorStairObject : StairBaseObject
    {
        public override string EnglishName => Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.ScissorStair);
        public override Abstract.IShapeInput Input { get; set; } = new ScissorStairInputDTO();
        public ScissorStairObject() : base()
        {
        }

        public override void Build()
        {
            // The plane is set before base.Build so the base build works on the current placement.
            var st = Input as ScissorStairInputDTO;
            st.Plane = GetPlane();
            base.Build(st);
            // Along the plane's Y axis the layout runs from end landing 2 at 0, through the
            // flights, to end landing 1. With depths of 1200, a flight length of 3000 and 1200,
            // rect2 spans Y 4200 to 5400.
            var rect1 = new Rectangle3d(st.Plane, st.Width, st.EndLanding2Depth);
            var rect2 = new Rectangle3d(st.Plane, new Interval(0, st.Width), new Interval(st.EndLanding2Depth + st.FlightLength, st.EndLanding2Depth + st.FlightLength + st.EndLanding1Depth));
            _previewGeometries.Add(rect1.ToNurbsCurve());
            _previewGeometries.Add(rect2.ToNurbsCurve());
            var flightPolyline2 = new Rectangle3d(st.Plane, new Interval(0, st.FlightWidth), new Interval(st.EndLanding2Depth, st.EndLanding2Depth + st.FlightLength)).ToPolyline().ToPolylineCurve();
            _previewGeometries.Add(flightPolyline2);
            var flightPolyline1 = flightPolyline2.DeepClone();
            // The second flight sits one flight width plus the well width further along X, for
            // example 1200 + 100 = 1300.
            flightPolyline1.Translate(st.Plane.XAxis * (st.FlightWidth + st.WellWidth));
            _previewGeometries.Add(flightPolyline1);
            //上半跑
            if (st.HalfFlights.Count > 0)
            {
                //绘制第一段上半跑
                var flight = st.HalfFlights[0];
                var flightPoly = new Rectangle3d(st.Plane, new Interval(0, st.FlightWidth), new Interval(st.EndLanding2Depth, st.EndLanding2Depth + flight.Length));
                _previewGeometries.Add(flightPoly.ToPolyline().ToPolylineCurve());
                var firstlieLine = new Line(flightPoly.Corner(0), flightPoly.Corner(1));
                // The first tread line starts PreFlatLength into the flight, leaving a flat part
                // before the first riser.
                firstlieLine.Transform(Transform.Translation(st.Plane.YAxis * flight.PreFlatLength));
                // Here RisersCount lines are drawn, at 0 to RisersCount - 1 treads; each copy of
                // the Line struct is moved from firstlieLine, which itself stays put.
                for (int i = 0; i < flight.RisersCount; i++)
                {
                    var line = firstlieLine;
                    line.Transform(Transform.Translation(st.Plane.YAxis * st.TreadWidth * i));
                    _previewGeometries.Add(line.ToNurbsCurve());
                }

                //绘制齐平台
                var existLength = st.EndLanding2Depth + flight.Length;
                // existLength is the Y reached so far, and each later half-flight is preceded by a
                // halfway landing. With EndLanding2Depth 1200 and a first flight 1500 long, the
                // first landing starts at 2700.
                for (int i = 1 ; i < st.HalfFlights.Count; i++)
                {
                    flight = st.HalfFlights[i];
                    var landingRect = new Rectangle3d(st.Plane, new Interval(0, st.FlightWidth), new Interval(existLength, existLength + st.HalfWayLandingDepth));
                    _previewGeometries.Add(landingRect.ToNurbsCurve());
                    //踢面
                    flightPoly = new Rectangle3d(st.Plane, new Interval(0, st.FlightWidth), new Interval(existLength + st.HalfWayLandingDepth, existLength + st.HalfWayLandingDepth + flight.Length));
                    _previewGeometries.Add(flightPoly.ToNurbsCurve());
                    firstlieLine = new Line(flightPoly.Corner(0), flightPoly.Corner(1));
                    firstlieLine.Transform(Transform.Translation(st.Plane.YAxis * flight.PreFlatLength));
                    //踏面
                    for (int j = 0; j < flight.RisersCount; j++)
                    {
                        var line = firstlieLine;
                        line.Transform(Transform.Translation(st.Plane.YAxis * st.TreadWidth * j));
                        _previewGeometries.Add(line.ToNurbsCurve());
                    }
                    // Both lengths are added so that the next landing starts right after this
                    // flight.
                    existLength += flight.Length;
                    existLength += st.HalfWayLandingDepth;
                }

                //转换另一部分
                var anotherPartPlane = new Plane(st.Plane);
                anotherPartPlane.Translate(anotherPartPlane.YAxis * st.EndLanding2Depth);
                var wellPlane = new Plane(anotherPartPlane);
                // wellPlane sits at the far corner of the flight zone, FlightLength along Y and
                // Width along X. Reversing both of its axes turns it a half turn about its normal.
                wellPlane.Translate(wellPlane.YAxis * st.FlightLength);
                wellPlane.Translate(wellPlane.XAxis * st.Width);
                wellPlane.XAxis = -wellPlane.XAxis;
                wellPlane.YAxis = -wellPlane.YAxis;
                // The mapping sends a point at (x, y) relative to the flight start to (Width - x,
                // FlightLength - y), which places the copied side on the opposite flight.
                var transForm = Transform.PlaneToPlane(anotherPartPlane, wellPlane);
                // Everything collected so far goes into the rotated copy, including the end
                // landings and whatever base.Build added.
                var mirrorList = _previewGeometries.DeepClone();
                var AnotherPart = new List<GeometryBase>();
                mirrorList.ForEach(x => { x.Transform(transForm); AnotherPart.Add(x); });
                _previewGeometries.AddRange(AnotherPart);
                // Guide curves are appended after the copy, so they are not rotated with it.
                if (_goUpGuideCurves != null)
                {
                    _goUpGuideCurves.ForEach(x => _previewGeometries.Add(x));
                }
            }


        }

        /// <summary>
        /// Chooses the placement in the same way as the I-shaped stair. Near a wall vertex it uses
        /// the corner of two intersecting walls, otherwise the wall border at the cursor. With no
        /// wall it uses a world-aligned plane. Wall planes are turned 90 degrees about Z.
        /// </summary>
        public override Plane GetPlane()
        {
            var wall = Plugin.Sketch.SketchPlugin.FindWall(_currentPoint, 200);
            var searchRange = 200;
            if (wall != null)
            {
                var minDistanceSquared = double.MaxValue;
                Point3d wallEndPoint = new Point3d();
                if (wall.Contour.TryGetPolyline(out var polyline))
                {
                    foreach (var point in polyline)
                    {
                        var newMinDistanceSquared = point.DistanceToSquared(_currentPoint);
                        if (newMinDistanceSquared < minDistanceSquared)
                        {
                            minDistanceSquared = newMinDistanceSquared;
                            wallEndPoint = point;
                        }
                    }
                }
                // Squared distances are compared, so the vertex must be closer than 200, that is
                // below 40000.
                if (minDistanceSquared < searchRange * searchRange)
                {
                    WallOutputDto closetWall = null;
                    WallOutputDto secondClosetWall = null;
                    var getPt = wallEndPoint.DeepClone();
                    Plugin.Sketch.SketchPlugin.FindTwoIntersectingWalls(_currentPoint, 500, searchRange + 50, ref getPt, ref closetWall, ref secondClosetWall);
                    if (closetWall != null && secondClosetWall != null)
                    {
                        var baseCurvePlane = closetWall.PlaneAtBorder(wallEndPoint, out var balanceCurve);
                        var intersectCurvePlane = secondClosetWall.PlaneAtBorder(wallEndPoint, out balanceCurve);
                        // A negative Z means the second wall's X axis lies clockwise from the
                        // first, so the first wall becomes the left plane.
                        var crossVector3d = Vector3d.CrossProduct(baseCurvePlane.XAxis, intersectCurvePlane.XAxis);
                        Plane leftPlane = new Plane();
                        Plane rightPlane = new Plane();
                        if (crossVector3d.Z < 0) { leftPlane = baseCurvePlane; rightPlane = intersectCurvePlane; }
                        else { leftPlane = intersectCurvePlane; rightPlane = baseCurvePlane; }
                        // The vector is taken from the nearer end of the wall's base curve; a tie
                        // uses the start.
                        var distanceFromEnd = wall.BaseCurve.PointAtStart.DistanceToSquared(_currentPoint);
                        Vector3d vector3D = _currentPoint - wall.BaseCurve.PointAtStart;
                        if (wall.BaseCurve.PointAtEnd.DistanceToSquared(_currentPoint) < distanceFromEnd)
                        {
                            vector3D = _currentPoint - wall.BaseCurve.PointAtEnd;
                        }
                        var leftCross = Vector3d.CrossProduct(leftPlane.XAxis, vector3D);
                        var rightCross = Vector3d.CrossProduct(vector3D, -rightPlane.XAxis);
                        // The right wall is chosen only when both Z values are positive; every
                        // other case takes the left wall.
                        if (leftCross.Z > 0 && rightCross.Z > 0)
                        {
                            rightPlane.Rotate(Math.PI / 2, Vector3d.ZAxis);
                            return rightPlane;
                        }
                        else
                        {
                            leftPlane.Rotate(Math.PI / 2, Vector3d.ZAxis);
                            return leftPlane;

                        }
                    }
                    else
                    {
                        // With only one wall found, the plane at its contour vertex nearest the
                        // cursor is used.
                        var plane = wall.PlaneAtBorder(wallEndPoint, out var balanceCurve);
                        plane.Rotate(Math.PI / 2, Vector3d.ZAxis);
                        return plane;
                    }

                }
                else
                {
                    // The nearest vertex is out of range, so the border plane at the cursor itself
                    // is used.
                    var plane = wall.PlaneAtBorder(_currentPoint, out var balanceCurve);
                    plane.Rotate(Math.PI / 2, Vector3d.ZAxis);
                    return plane;
                }
            }
            else
            {
                return new Plane(_currentPoint, Plane.WorldXY.XAxis, Plane.WorldXY.YAxis);
            }
        }

        protected override void AssociateEexternalRailing(StairBaseInputDTO input)
        {

        }

        /// <summary>
        /// 生成上楼引导线
        /// </summary>
        protected override void GenerateGoUpGuideCurve()
        {
            // Builds a start marker, a circle with an arrow four treads long, at the foot of the
            // first flight climbed. It then adds a half-turned copy at the top of the other
            // flight. Nothing is built when Input is not a ScissorStairInputDTO.
            var st = Input as ScissorStairInputDTO;
            if (st != null)
            {
                //绘制开始位置
                var circleCenter = new Point3d(st.Plane.Origin);
                circleCenter.Transform(Transform.Translation(st.Plane.YAxis * st.EndLanding2Depth));
                if (st.IsUpstairFromLeft)
                {
                    // The marker goes at the centre of the first flight; the other branch uses the
                    // centre of the second. For example, FlightWidth 1200 and WellWidth 100 give
                    // 600 or 1.5 * 1200 + 100 = 1900.
                    circleCenter.Transform(Transform.Translation(st.Plane.XAxis * st.FlightWidth * 0.5));
                }
                else
                {
                    circleCenter.Transform(Transform.Translation(st.Plane.XAxis * (st.FlightWidth * 1.5 + st.WellWidth)));
                }

                // The list is cleared before refilling so that repeated calls do not stack old
                // markers.
                _goUpGuideCurves.Clear();
                var circle = new ArcCurve(new Circle(circleCenter, _goUpGuideCircleSize));
                _goUpGuideCurves.Add(circle);
                var onPlane = new Plane(circleCenter, st.Plane.XAxis, st.Plane.YAxis);
                var arrowPoint = new Point3d(circleCenter);
                // The arrow tip is four treads ahead of the circle centre: 4 * 280 = 1120 with a
                // tread width of 280.
                arrowPoint.Transform(Transform.Translation(st.Plane.YAxis * 4 * st.TreadWidth));
                var arrowPoint1 = new Point3d(arrowPoint);
                // Each barb goes back along Y and out along X by the arrow size, one to each side
                // of the tip.
                arrowPoint1.Transform(Transform.Translation(-st.Plane.XAxis * _goUpGuideArrowSize + -st.Plane.YAxis * _goUpGuideArrowSize));
                var arrowPoint2 = new Point3d(arrowPoint);
                arrowPoint2.Transform(Transform.Translation(st.Plane.XAxis * _goUpGuideArrowSize + -st.Plane.YAxis * _goUpGuideArrowSize));
                // Moving the centre by the circle radius makes the arrow shaft begin on the
                // circle's rim rather than at its middle.
                circleCenter.Transform(Transform.Translation(st.Plane.YAxis * _goUpGuideCircleSize));
                var line = new LineCurve(circleCenter, arrowPoint);
                var line1 = new LineCurve(arrowPoint, arrowPoint1);
                var line2 = new LineCurve(arrowPoint, arrowPoint2);
                _goUpGuideCurves.Add(line);
                _goUpGuideCurves.Add(line1);
                _goUpGuideCurves.Add(line2);


                //绘制结束位置
                circleCenter = new Point3d(st.Plane.Origin);
                // The end marker sits where end landing 1 starts, on the flight opposite the start
                // marker.
                circleCenter.Transform(Transform.Translation(st.Plane.YAxis * (st.Length - st.EndLanding1Depth)));
                if (st.IsUpstairFromLeft)
                {
                    circleCenter.Transform(Transform.Translation(st.Plane.XAxis * (st.FlightWidth * 1.5 + st.WellWidth)));
                }
                else
                {
                    circleCenter.Transform(Transform.Translation(st.Plane.XAxis * st.FlightWidth * 0.5));
                }
                // Reversing both axes gives a half turn, so the copied marker points the opposite
                // way at the end position.
                var backOnPlane = new Plane(circleCenter, -onPlane.XAxis, -onPlane.YAxis);
                Transform planeTransform = Transform.PlaneToPlane(onPlane, backOnPlane);
                var drawCurves = new List<Curve>();
                foreach (var curve in _goUpGuideCurves)
                {
                    var mirrorCurve = curve.DeepClone();
                    mirrorCurve.Transform(planeTransform);
                    drawCurves.Add(mirrorCurve);
                }
                _goUpGuideCurves.AddRange(drawCurves);

                // The 上 labels are drawn only when Id is 0, directly onto the display in
                // _getPointDrawEventArgs, 250 behind each circle centre at a text height of 100.
                if (st.Id == 0)
                {
                    var upPoint = new Point3d(onPlane.Origin);
                    upPoint.Transform(Transform.Translation(onPlane.YAxis * -250));
                    _getPointDrawEventArgs.Display.Draw3dText("上", Color.Red, new Plane(upPoint, Vector3d.XAxis, Vector3d.YAxis), 100, null, false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
                    var backUpPoint = new Point3d(backOnPlane.Origin);
                    backUpPoint.Transform(Transform.Translation(backOnPlane.YAxis * -250));
                    _getPointDrawEventArgs.Display.Draw3dText("上", Color.Red, new Plane(backUpPoint, Vector3d.XAxis, Vector3d.YAxis), 100, null, false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
                }
            }
        }

        /// <summary>
        /// 参数检查
        /// </summary>
        /// <returns></returns>
        protected override bool CheckParameters()
        {
            // Returns false without setting ErrorMsg when Input is not a ScissorStairInputDTO.
            var st = Input as ScissorStairInputDTO;
            if (st != null)
            {
                // Each failed check overwrites errorParam, so when several fail the message names
                // the last one in this order.
                string errorParam = null;
                if (st.Width <= 0)
                {
                    errorParam = "楼梯宽度";
                }
                if (st.RiserHeight <= 0)
                {
                    errorParam = "踏高高度";
                }
                if (st.TreadWidth <= 0)
                {
                    errorParam = "踢步宽度";
                }
                if (st.RisersCount <= 0)
                {
                    errorParam = "踏高总数";

                }
                // WellWidth alone may be zero; only a negative well width fails.
                if (st.WellWidth < 0)
                {
                    errorParam = "梯井宽度";
                }
                if (st.FlightWidth <= 0)
                {
                    errorParam = "梯段宽度";
                }
                if (st.FlightsCount <= 0)
                {
                    errorParam = "梯段数量";
                }
                if (errorParam == null)
                {
                    return true;
                }
                else
                {
                    // The field label is joined to a fixed suffix, and the result is exposed
                    // through ErrorMsg.
                    ErrorMsg = errorParam + "必须为正";
                    return false;
                }
            }
            return false;
        }
    }
}

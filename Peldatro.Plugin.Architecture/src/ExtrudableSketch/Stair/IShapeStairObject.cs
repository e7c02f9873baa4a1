/*
 * Builds the preview of a straight stair of several flights. Build takes a placement plane from
 * GetPlane, stores it on the input, then moves a local copy along the plane's Y axis. For each
 * flight it adds an outline, its tread lines and a landing rectangle. GetPlane snaps to a nearby
 * wall, preferring the corner of two intersecting walls, and otherwise uses a world-aligned plane
 * at the cursor. The confirm handler copies flight and landing settings into Input and commits
 * them.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Stair
{
    public class IShapeStairObject : StairBaseObject
    {
        /// <summary>
        /// Build and the confirm handler cast this with as, so any other input type leaves them
        /// with null.
        /// </summary>
        public override Abstract.IShapeInput Input { get; set; } = new IShapeStairInputDTO();
        public override string EnglishName => Enum.GetName(typeof(Peldatro.Abstract.Enum.PeldatroObjectType), PeldatroObjectType.IShapeStair);
        public IShapeStairObject() : base()
        {
        }

        /// <summary>
        /// Only the flight count, flights and landings are copied onto the existing input; the
        /// commit is started without awaiting it.
        /// </summary>
        private void PropertyWindow_OnConfirm(object sender, IShapeStairInputDTO e)
        {
            var st = Input as IShapeStairInputDTO;
            st.FlightsCount = e.FlightsCount;
            st.Flights = e.Flights;
            st.Landings = e.Landings;


            Workspace.Instance.CommitInputAsync(st, "add", "input");
        }


        public override void Build()
        {
          
            var st = Input as IShapeStairInputDTO;
            st.Plane = GetPlane();
            var plane = new Plane(st.Plane);
            // A negative width makes every rectangle extend along -X of the plane, which puts
            // the stair on the other side of the origin. The input keeps its own width.
            var width = st.IsUpstairFromLeft ? st.Width : -st.Width;
            // Flights and landings share the index i, so Landings needs at least FlightsCount
            // entries.
            for (int i = 0; i < st.FlightsCount; i++)
            {
                var flight = st.Flights[i];
                // The depth counts one tread fewer than the risers: 10 risers with a 260 tread
                // width give 9 * 260 = 2340.
                var firstFlightRect = new Rectangle3d(plane, width, ((flight.RisersCount - 1) * st.TreadWidth));
                _previewGeometries.Add(firstFlightRect.ToNurbsCurve());
                var lineSource = new Line(firstFlightRect.Corner(0), firstFlightRect.Corner(1));
                var riserLines = new List<Line>();
                // Lines sit at 0 to RisersCount - 2 treads, since the rectangle's far side already
                // marks RisersCount - 1; a flight of one riser draws no lines.
                for (int j = 0; j < (flight.RisersCount - 1); j++)
                {
                    // Line is a struct, so this copy moves on its own and lineSource stays at the
                    // flight start; j = 2 with a tread width of 260 puts the copy 520 along Y.
                    var riserLine = lineSource;
                    riserLine.Transform(Transform.Translation(st.Plane.YAxis * st.TreadWidth * j));
                    riserLines.Add(riserLine);
                }
                if (riserLines.Count > 0)
                {
                    foreach (var line in riserLines)
                    {
                        _previewGeometries.Add(line.ToNurbsCurve());
                    }
                }
                // Moving the local plane to the end of the flight makes the landing start there;
                // st.Plane keeps the stored placement.
                plane.Translate(plane.YAxis * (flight.RisersCount - 1) * st.TreadWidth);
                //绘制休息平台
                var landing = st.Landings[i];
                var firstLandingRect = new Rectangle3d(plane, width, landing.Depth);
                _previewGeometries.Add(firstLandingRect.ToNurbsCurve());
                plane.Translate(plane.YAxis * landing.Depth);
            }
        }

        public override Plane GetPlane()
        {
            var wall = Plugin.Sketch.SketchPlugin.FindWall(_currentPoint, 200);
            var searchRange = 200;
            if (wall != null)
            {
                var minDistanceSquared = double.MaxValue;
                Point3d wallEndPoint = new Point3d();
                // If the contour is not a polyline, minDistanceSquared stays at double.MaxValue
                // and the border plane at the cursor is used.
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
                // Squared values are compared: a vertex 150 away gives 22500, which is below 200 *
                // 200 = 40000.
                if (minDistanceSquared < searchRange * searchRange)
                {
                    WallOutputDto closetWall = null;
                    WallOutputDto secondClosetWall = null;
                    var getPt = wallEndPoint.DeepClone();
                    Plugin.Sketch.SketchPlugin.FindTwoIntersectingWalls(_currentPoint, 500, searchRange + 50, ref getPt, ref closetWall, ref secondClosetWall);
                    // Without both walls a corner cannot be formed, so a single wall face is used
                    // instead, as the scissor stair does.
                    if (closetWall == null || secondClosetWall == null)
                    {
                        var wallPlane = wall.PlaneAtBorder(wallEndPoint, out var wallCurve);
                        wallPlane.Rotate(Math.PI / 2, Vector3d.ZAxis);
                        return wallPlane;
                    }
                    var baseCurvePlane = closetWall.PlaneAtBorder(wallEndPoint, out var balanceCurve);
                    var intersectCurvePlane = secondClosetWall.PlaneAtBorder(wallEndPoint, out balanceCurve);
                    // A negative Z means the second wall's X axis lies clockwise from the first,
                    // so the first wall becomes the left plane.
                    var crossVector3d = Vector3d.CrossProduct(baseCurvePlane.XAxis, intersectCurvePlane.XAxis);
                    Plane leftPlane = new Plane();
                    Plane rightPlane = new Plane();
                    if (crossVector3d.Z < 0) { leftPlane = baseCurvePlane; rightPlane = intersectCurvePlane; }
                    else { leftPlane = intersectCurvePlane; rightPlane = baseCurvePlane; }
                    // vector3D runs to the cursor from the nearer end of the wall's base curve; on
                    // a tie the start is used.
                    var distanceFromEnd = wall.BaseCurve.PointAtStart.DistanceToSquared(_currentPoint);
                    Vector3d vector3D = _currentPoint - wall.BaseCurve.PointAtStart;
                    if (wall.BaseCurve.PointAtEnd.DistanceToSquared(_currentPoint) < distanceFromEnd)
                    {
                        vector3D = _currentPoint - wall.BaseCurve.PointAtEnd;
                    }
                    var leftCross = Vector3d.CrossProduct(leftPlane.XAxis, vector3D);
                    var rightCross = Vector3d.CrossProduct(vector3D, -rightPlane.XAxis);
                    // The right wall is used only when both Z values are positive; every other
                    // case turns the left wall's plane.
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
                    var plane = wall.PlaneAtBorder(_currentPoint, out var balanceCurve);
                    plane.Rotate(Math.PI / 2, Vector3d.ZAxis);
                    return plane;
                }
            }
            else
            {
                // Without a wall the stair lies at the cursor, aligned to world X and Y.
                return new Plane(_currentPoint, Plane.WorldXY.XAxis, Plane.WorldXY.YAxis);
            }
        }

        protected override void AssociateEexternalRailing(StairBaseInputDTO input)
        {
        }
    }
}

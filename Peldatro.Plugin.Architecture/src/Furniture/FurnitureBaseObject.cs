/*
 * Shared behaviour for furniture sketch objects that are placed or moved by picking a point in a
 * Rhino view. OnCommandRun collects the rooms of the current typical floor and narrows object
 * snaps. While the mouse moves, a new object (Id 0) is snapped to a nearby room edge through
 * CheckCollision, ResetOrigin and ComputeDimension; its body is drawn in red with dimensions and
 * cloned into MovedBody. OnGetPoint then stores that clone as the body and commits it, and the
 * saved snap modes are restored on success, failure and cancel. A grip at the plane origin
 * previews translations and then applies them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Interfaces;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture;
using Rhino;
using Rhino.ApplicationSettings;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture;
using System.Security.Policy;
using Peldatro.Abstract;
using Rhino.Display;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture
{
	public abstract class FurnitureBaseObject : SketchBaseObject, IGrip
    {
        /// <summary>
        /// Object width, set by a subclass's Build (ChairObject copies its input Width).
        /// ResetOrigin uses half of it to find the side that touches the wall, and ComputeDimension
        /// uses it for the width dimension.
        /// </summary>
        protected int _width;
        protected Point3d _currentPoint;

        /// <summary>
        /// Snap modes in effect before OnCommandRun narrowed them; OnGetPoint and OnGetPointCancel
        /// write them back.
        /// </summary>
        protected Rhino.ApplicationSettings.OsnapModes _oldModes;
        protected override bool _needGetPoint => true;
        private Dictionary<Point3d, Action<Point3d, Point3d>> _gripHandlerMap;
        /// <summary>
        /// Set once a room edge comes within 200 of the cursor and stays true until OnCommandRun
        /// resets it, so the object keeps snapping to CollidedEdge after the cursor moves away.
        /// </summary>
        protected bool Collided;
        protected LineCurve CollidedEdge;
        protected RoomOutputDto WorkRoom = null;
        /// <summary>
        /// Rooms of the current typical floor, refilled by OnCommandRun; GetCollidingtEdge searches
        /// only these.
        /// </summary>
        protected List<RoomOutputDto> CurFloorRooms;
        /// <summary>
        /// Deep copy of Input taken by BeginMove; when present, OnGetPoint commits it as the prior
        /// state instead of committing a new input.
        /// </summary>
        protected IShapeInput BeforeDto;
        /// <summary>
        /// Deep copy of the body as last drawn in the preview; OnGetPoint assigns it to the input's
        /// Body.
        /// </summary>
        protected List<Curve> MovedBody;

        /// <summary>
        /// Returns the last body curve, which for ChairObject is the short helper line
        /// AddGripHelperLine appends after the outline. Returns null when Input is not furniture
        /// input or Body is null.
        /// </summary>
        public virtual GeometryBase GripGeometry
        {
            get
            {
                if (Input is not FurnitureBaseInputDto input)
                {
                    return null;
                }

                return input.Body?.Last();
            }
        }

        public List<GeometryBase> PreviewGeometries => _previewGeometries;

        public Dictionary<Point3d, Action<Point3d, Point3d>> GripHandlerMap
        {
            // Built from the plane origin on first access and then cached, so later changes to the
            // origin do not move the key unless the map is reassigned.
            get => _gripHandlerMap ??= GetGripHandlerMap();
            set => _gripHandlerMap = value;
        }


        protected override void SetMenuHandlerMap()
        {
            base.SetMenuHandlerMap();                        
            _menuHandlerMap.Add(new MenuView() { DisplayName = "移动", EnglishName= "move" }, BeginMove);

        }

        protected void BeginMove()
        {
            // The snapshot lets the commit in OnGetPoint record old and new state. It is cleared
            // afterwards so a later placement is committed as new input.
            BeforeDto = Input.DeepClone<IShapeInput>();
            RunCommand(Workspace.Instance.RhinoDoc, RunMode.Interactive);

            BeforeDto = null;
        }


        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            // The base call decides whether the pick succeeded; on failure only the snap modes are
            // restored and the body is left as it was.
            if (!isSuccess)
            {
                ModelAidSettings.OsnapModes = _oldModes;
                return;
            }

            _stopGetPoint = true;

            (Input as FurnitureBaseInputDto).Body = MovedBody;

            // Snap modes are restored before committing, whichever branch follows.
            ModelAidSettings.OsnapModes = _oldModes;


            // A null snapshot means a new object is being placed. A snapshot means a move started
            // from BeginMove, which is committed together with its prior state. Neither call is
            // awaited.
            if(BeforeDto is null)
            {
                Workspace.Instance.CommitInputAsync(Input);
            }
            else
            {
                Workspace.Instance.CommitAsync(Input, BeforeDto);
            }           
                  

            _stopGetPoint = false;
        }


        protected void AddGripHelperLine()
        {
            var input = Input as FurnitureBaseInputDto;
            var body = input.Body;
            // Appends a segment of length 2 from the world origin. Being last in Body, it is what
            // GripGeometry returns, so it must be added after every other curve. Nothing is added
            // when Body is null.
            body?.Add(new LineCurve(new Point3d(0, 0, 0), new Point3d(2, 0, 0)));
        }

        protected override void OnMouseMove(Point3d point)
        {
            _currentPoint = point;
        }


        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);
            if (Input is FurnitureBaseInputDto dto)
            {
                // Only new objects (Id 0) follow room edges; for existing ones the plane is left
                // as it is and the body is only redrawn.
                if (dto.Id == 0)
                {
                    // Within 200 of an edge of the room that holds the cursor, the plane takes
                    // that edge's direction as X and the inward normal as Y, with the cursor as
                    // origin.
                    if (CheckCollision(e.CurrentPoint, 200, out var collidedEdge, out var plane))
                    {
                        Collided = true;
                        CollidedEdge = collidedEdge;
                        dto.Plane = plane;
                    }

                    // This also runs when this move found no edge but an earlier one did. In that
                    // case plane is the cursor with world axes, so only its origin is used and the
                    // axes come from the last collided plane.
                    if (Collided)
                    {
                        if (ResetOrigin(new Plane(plane.Origin, dto.Plane.XAxis, dto.Plane.YAxis),
                                CollidedEdge, out var newPlane))
                        {
                            // ResetOrigin moves the origin so the object sits against CollidedEdge
                            // at a rounded back distance. If it fails, the previous plane is kept
                            // and no dimensions are drawn.
                            dto.Plane = newPlane;
                            // Horizontal dimensions are offset 200 into the room from the object's
                            // origin line.
                            ComputeDimension(
                                                CollidedEdge,
                                                dto.Plane,
                                                _width,
                                                200,
                                                out var horizontalPoints,
                                                out var verticalPoints);

                            // Each consecutive pair of points forms one dimension: arrows drawn
                            // from 200 either side of the midpoint towards the ends, plus the
                            // rounded length as text of height 150 on a plane kept upright by
                            // RotatePlane. A single point draws nothing.
                            for (var i = 0; i < horizontalPoints.Count() - 1; i++)
                            {
                                var curve = new LineCurve(horizontalPoints[i], horizontalPoints[i + 1]);
                                var mid = curve.MidPoint();
                                var newStart = mid.MoveBy(curve, -200);
                                var newEnd = mid.MoveBy(curve, 200);
                                var dimensionHelpPlane = RotatePlane(new Plane(mid, dto.Plane.XAxis, dto.Plane.YAxis));
                                e.Display.DrawArrow(new Line(newStart, curve.PointAtStart), color: Color.LightGray);
                                e.Display.DrawArrow(new Line(newEnd, curve.PointAtEnd), color: Color.LightGray);
                                e.Display.Draw3dText($@"{Math.Round(curve.GetLength())}", Color.LightGray, dimensionHelpPlane, 150, null, false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
                            }

                            // Same drawing for the vertical dimension, which is the distance from
                            // the edge to the object's origin line.
                            for (var i = 0; i < verticalPoints.Count() - 1; i++)
                            {
                                var curve = new LineCurve(verticalPoints[i], verticalPoints[i + 1]);
                                var mid = curve.MidPoint();
                                var newStart = mid.MoveBy(curve, -200);
                                var newEnd = mid.MoveBy(curve, 200);
                                var dimensionHelpPlane = RotatePlane(new Plane(mid, dto.Plane.XAxis, dto.Plane.YAxis));
                                e.Display.DrawArrow(new Line(newStart, curve.PointAtStart), color: Color.LightGray);
                                e.Display.DrawArrow(new Line(newEnd, curve.PointAtEnd), color: Color.LightGray);
                                e.Display.Draw3dText($@"{Math.Round(curve.GetLength())}", Color.LightGray, dimensionHelpPlane, 150, null, false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
                            }
                        }
                    }
                    else
                    {
                        // With no edge found yet, the object simply follows the cursor with world
                        // axes.
                        dto.Plane = plane;
                    }
                }
                

                // Maps the body in place from WorldXY, where Build draws it, onto the current
                // plane.
                foreach (var curve in dto.Body)
                {
                    curve.Transform(Transform.PlaneToPlane(Plane.WorldXY, dto.Plane));
                }

                foreach (var curve in dto.Body)
                {
                    e.Display.DrawCurve(curve, Color.Red);
                }
                // OnGetPoint commits this clone, so the committed body is the one last drawn.
                MovedBody = dto.Body.DeepClone();
            }
        }

        /// <summary>
        /// 范围为房间的边线，可用关于标定点标定点对称得到@example;标定点已知，在新平面是有三个点坐标，设备1由标定点偏移该设备宽度一半而得，调节设备2 坐标与standPoint相等，设备3由设备3偏移设备宽度一半而得，
        /// 没有已知条件，但是已知⻓度，在房间线上取得距离标定点最近的点，此点为最近点与标定点之间的中点，偏移目标⻓度之后得到目标设备和标定点位置，
        /// 在新平面上根据设备宽度与目标设备位置可以得到设备1和设备3位置;
        /// 通过目标设备中点和目标设备趋近边线点可以绘制设备边线
        /// </summary>
        /// <param name="collidedEdge">返回所有宽度点</param>
        /// <returns></returns>
        public bool ComputeDimension(LineCurve collidedEdge,
            Plane plane,
            int objectWidth,
            int horizontalBackDistance,
            out List<Point3d> horizontalPoints,
            out List<Point3d> verticalPoints)
        {
            // Both lists start empty, so on false they are empty rather than null.
            horizontalPoints = new List<Point3d>();
            verticalPoints = new List<Point3d>();
            if (!collidedEdge.ClosestPoint(plane.Origin, out var closestT)) { return false; }
            var closestPoint = collidedEdge.PointAt(closestT);
            var collidedEdgeNewPosition = collidedEdge.DeepClone();
            // closestPoint is the foot of the origin on the edge, and distance is how far the
            // origin lies from it.
            var distance = plane.Origin.DistanceTo(closestPoint);
            // Shifting along plane Y by that distance makes the copy pass through the origin when
            // Y points from the edge towards it, as in the planes CheckCollision builds. Example:
            // edge (0,0)–(3000,0), origin (1000,400), Y (0,1) gives closestPoint (1000,0),
            // distance 400, a copy on y = 400 and newClosestPoint (1000,400).
            collidedEdgeNewPosition.Translate(plane.YAxis * distance);
            if (!collidedEdgeNewPosition.ClosestPoint(plane.Origin, out var newClosestT))
            {
                return false;
            }
            var newClosestPoint = collidedEdgeNewPosition.PointAt(newClosestT);
            // When the origin is within 1 of an end of the shifted edge, the list holds a single
            // point, so no horizontal dimension is drawn.
            if (newClosestPoint.EpsilonEquals(collidedEdgeNewPosition.PointAtStart, 1) ||
                newClosestPoint.EpsilonEquals(collidedEdgeNewPosition.PointAtEnd, 1))
            {
                horizontalPoints.Add(newClosestPoint);
            }
            else if (objectWidth > 0)
            {
                // objectWidth / 2 is integer division.
                var widthpoint1 = newClosestPoint.MoveBy(collidedEdgeNewPosition, -objectWidth / 2);
                var widthpoint2 = newClosestPoint.MoveBy(collidedEdgeNewPosition, objectWidth / 2);
                // The two half-width points are pulled back onto the shifted edge so they cannot
                // fall past its ends. The list becomes start, one side, the other side, end.
                collidedEdgeNewPosition.ClosestPoint(widthpoint1, out var t1);
                collidedEdgeNewPosition.ClosestPoint(widthpoint2, out var t2);
                widthpoint1 = collidedEdgeNewPosition.PointAt(t1);
                widthpoint2 = collidedEdgeNewPosition.PointAt(t2);
                horizontalPoints.Add(collidedEdgeNewPosition.PointAtStart);
                horizontalPoints.Add(widthpoint1);
                horizontalPoints.Add(widthpoint2);
                horizontalPoints.Add(collidedEdgeNewPosition.PointAtEnd);
            }
            else
            {
                // With zero or negative width, only the two distances from the ends to the foot
                // point remain.
                horizontalPoints.Add(collidedEdgeNewPosition.PointAtStart);
                horizontalPoints.Add(newClosestPoint);
                horizontalPoints.Add(collidedEdgeNewPosition.PointAtEnd);
            }
            // Every horizontal point moves horizontalBackDistance along Y; in the example above,
            // with 200 they end up on y = 600. Point3d is a struct, so the moved copy is written
            // back into the list.
            for (var i = 0; i < horizontalPoints.Count; i++)
            {
                var temp = horizontalPoints[i];
                temp.Transform(Transform.Translation(plane.YAxis * horizontalBackDistance));
                horizontalPoints[i] = temp;
            }
            // The vertical dimension runs from the foot on the original edge to the foot on the
            // shifted one, 400 long in the example.
            var newPoint1 = new Point3d(closestPoint);
            var newPoint2 = new Point3d(newClosestPoint);
            verticalPoints.Add(newPoint1);
            verticalPoints.Add(newPoint2);
            return true;
        }

        /// <summary>
        /// 返回值是和其最近的设备点位最近且小于validDistance的设备边线， 相交边线的集合
        /// </summary>
        /// <param name="mousePoint">新设备点位</param>
        /// <param name="validDistance">阈值距离(mm)</param>
        /// <returns>和其最近的设备点位最近且小于validDistance的设备边线</returns>
        public LineCurve GetCollidingtEdge(Point3d mousePoint, int validDistance)
        {
            if (CurFloorRooms.Count() > 0)
            {
                foreach (var item in CurFloorRooms)
                {
                    // Only rooms whose boundary strictly contains the point are searched; a point
                    // lying on the boundary is not Inside.
                    if (item.Boundary.Contains(mousePoint, Plane.WorldXY, 1) == PointContainment.Inside)
                    {
                        var curve = item.Boundary.DeepClone();
                        // Converting to a polyline curve and forcing counterclockwise order makes
                        // every segment run with the room on its left. CheckCollision relies on
                        // this for an inward Y axis.
                        if (curve.TryGetPolyline(out var polyline))
                        {
                            curve = polyline.ToPolylineCurve();
                        }
                        if (curve.ClosedCurveOrientation() == CurveOrientation.Clockwise)
                        {
                            curve.Reverse();
                        }
                        // Boundaries that do not convert to a polyline yield no segment. The first
                        // segment within validDistance in vertex order is returned, which is not
                        // necessarily the nearest one.
                        if (curve.TryGetPolyline(out var polyline1))
                        {
                            for (int i = 0; i < polyline1.Count - 1; i++)
                            {
                                var line = new LineCurve(polyline1[i], polyline1[i + 1]);
                                var flag = line.ClosestPoint(mousePoint, out var t);
                                if (flag)
                                {
                                    if (line.PointAt(t).DistanceTo(mousePoint) <= validDistance)
                                    {
                                        return line;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 用于设备在房间内部情况下，设定设备旋转角度
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <param name="validDistance"></param>
        /// <param name="edge"></param>
        /// <returns></returns>
        public bool CheckCollision(Point3d mousePoint, int validDistance, out LineCurve edge, out Plane plane)
        {
            edge = GetCollidingtEdge(mousePoint, validDistance);
            if (edge != null)
            {
                // X runs from the edge's start to its end. Y is X turned +90° about world Z, which
                // points into the room for counterclockwise edges; an edge along +X gives Y along
                // +Y.
                var xAxis = edge.PointAtEnd - edge.PointAtStart;
                xAxis.Unitize();
                var yAxis = xAxis;
                yAxis.Rotate(Math.PI / 2, Plane.WorldXY.ZAxis);
                plane = new Plane(mousePoint, xAxis, yAxis);
                return true;
            }
            // With no edge, the plane sits at the cursor with world axes and false is returned.
            plane = new Plane(mousePoint, Plane.WorldXY.XAxis, Plane.WorldXY.YAxis);
            return false;
        }
        /// <summary>
        /// 设备变换之后设备左右边线均不能和房间边线相交
        /// </summary>
        /// <param name="plane">未调整前的设备平面</param>
        /// <param name="edge">底线</param>
        /// <param name="newPlane">用于返回设备调整后的平面</param>
        /// <returns></returns>
        public bool ResetOrigin(Plane plane, LineCurve edge, out Plane newPlane)
        {
            newPlane = new Plane();
            var testPoint1 = new Point3d(plane.Origin);
            // Test points half the width either side of the origin along X stand for the two sides
            // of the object.
            testPoint1.Transform(Transform.Translation(plane.XAxis * 0.5 * _width));
            var testPoint2 = new Point3d(plane.Origin);
            testPoint2.Transform(Transform.Translation(plane.XAxis * -0.5 * _width));
            var realBenchmarkPoint = new Point3d(plane.Origin);
            int orientation = 1;
            // The side to align is chosen by comparing the +X side with the edge's end and the -X
            // side with its start. orientation records which side was taken so the shift can be
            // undone later.
            if (edge.PointAtEnd.DistanceToSquared(testPoint1) < edge.PointAtStart.DistanceToSquared(testPoint2))
            {
                realBenchmarkPoint = testPoint1;
            }
            else
            {
                realBenchmarkPoint = testPoint2;
                orientation = -1;
            }

            if (edge.ClosestPoint(realBenchmarkPoint, out var t))
            {
                var closestPoint = edge.PointAt(t);
                var testedVector = edge.PointAtEnd - edge.PointAtStart;
                var insertedVector = plane.Origin - edge.PointAtStart;
                // The cross product's Z is positive when the origin lies left of the edge, which
                // is the room side for counterclockwise edges; otherwise backDistance stays 0.
                var cp = Vector3d.CrossProduct(testedVector, insertedVector);
                var backDistance = 0;
                if (cp.Z > 0)
                {
                    backDistance = (int)Math.Round(closestPoint.DistanceTo(realBenchmarkPoint));
                    // Gaps up to 100 snap flush to the wall; larger ones round to the nearest 50.
                    // For example, 80 gives 0 and 237 gives 250, while 125 gives 100 because
                    // Math.Round rounds halves to even.
                    if (backDistance <= 100)
                    {
                        backDistance = 0;
                    }
                    else
                    {
                        backDistance = 50 * (int)Math.Round(backDistance / 50.0);
                    }
                }
                // The point from ClosestFiftyPoint is pushed backDistance along Y and then half
                // the width along X against orientation. This makes the new origin the object's
                // centre again rather than its side.
                var specifiedCurvePoint = edge.ClosestFiftyPoint(closestPoint);
                specifiedCurvePoint.Transform(Transform.Translation(plane.YAxis * backDistance));
                specifiedCurvePoint.Transform(Transform.Translation(-orientation * plane.XAxis * 0.5 * _width));
                // The axes are kept and only the origin changes; on false, newPlane is the default
                // Plane.
                newPlane = new Plane(specifiedCurvePoint, plane.XAxis, plane.YAxis);
                return true;
            }
            return false;

        }


        /// <summary>
        /// 使平面x轴红与全局坐标系。使得在调整设备尺寸标注时符合规范
        /// </summary>
        /// <param name="plane"></param>
        /// <returns></returns>
        public Plane RotatePlane(Plane plane)
        {
            var newPlane = new Plane(plane);
            // VectorAngle measured in WorldXY gives a value from 0 to 2π. For an X axis strictly
            // between 90° and 270°, the plane is turned half a turn about world Z so dimension
            // text does not read upside down. Example: X (-1,0,0) is 180°, and the result has X
            // (1,0,0).
            var angle = Vector3d.VectorAngle(plane.XAxis, Plane.WorldXY.XAxis, Plane.WorldXY);
            if (angle > Math.PI / 2 && angle < Math.PI * 1.5)
            {
                newPlane.Rotate(Math.PI, Plane.WorldXY.ZAxis);
            }

            return newPlane;
        }

        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            // Per-run state is cleared so the previous run's snapping edge and preview body do not
            // carry over.
            Collided = false;
            WorkRoom = null;
            CollidedEdge = null;
            MovedBody = null;
            var curFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
            // Only rooms on the current typical floor, excluding those carrying the listed name,
            // are searched for edges.
            CurFloorRooms = Workspace.Instance.Shapes
            .OfType<RoomOutputDto>()
            .Where(x => x.Name is not "外轮廓" && x.TypicalFloorId == curFloorId)
            .ToList();

            _oldModes = Rhino.ApplicationSettings.ModelAidSettings.OsnapModes;
            var target = Rhino.ApplicationSettings.OsnapModes.Focus | Rhino.ApplicationSettings.OsnapModes.Vertex | Rhino.ApplicationSettings.OsnapModes.Knot | Rhino.ApplicationSettings.OsnapModes.Quadrant | Rhino.ApplicationSettings.OsnapModes.Intersection | Rhino.ApplicationSettings.OsnapModes.End | Rhino.ApplicationSettings.OsnapModes.Perpendicular | Rhino.ApplicationSettings.OsnapModes.Tangent | Rhino.ApplicationSettings.OsnapModes.Point;
            // &= keeps only those already enabled snaps that are also in the target set; nothing
            // new is turned on.
            Rhino.ApplicationSettings.ModelAidSettings.OsnapModes &= target;

            base.OnCommandRun(doc, mode);
        }

        protected override void OnGetPointCancel()
        {
            base.OnGetPointCancel();
            Rhino.ApplicationSettings.ModelAidSettings.OsnapModes = _oldModes;
        }


        public virtual Dictionary<Point3d, Action<Point3d, Point3d>> GetGripHandlerMap()
        {
            // A single grip at the plane origin, handled by GripHandler; overrides can supply
            // other grips.
            return new()
            {
                { new((Input as FurnitureBaseInputDto).Plane.Origin),GripHandler}
            };
        }

        public virtual void GripHandler(Point3d original, Point3d point)
        {
            var input = Input as FurnitureBaseInputDto;
            var delta = point - original;

            // Only the preview list changes: each body curve is copied and translated by the grip
            // offset, and the input stays as it is until GripOver.
            _previewGeometries.Clear();
            foreach (var curve in input.Body)
            {
                var result = curve.DeepClone();
                result.Translate(delta);
                _previewGeometries.Add(result);
            }
        }

        public virtual void GripOver(params PeldatroGrip[] grips)
        {
            var furnitureInput = Input as FurnitureBaseInputDto;
            // Applies the grip whose original location is within 1 of the plane origin. The origin
            // moves to the grip's current location with the same axes, and every body curve moves
            // by the same offset. Without a match nothing changes.
            var grip = grips.FirstOrDefault(x =>
            {
                var point = x.OriginalLocation;
                return point.EpsilonEquals(furnitureInput.Plane.Origin, 1);
            });

            if (grip is not null)
            {
                furnitureInput.Plane = new Plane(grip.CurrentLocation, furnitureInput.Plane.XAxis, furnitureInput.Plane.YAxis);
                var delta = grip.CurrentLocation - grip.OriginalLocation;
                foreach (var curve in furnitureInput.Body)
                {
                    curve.Translate(delta);
                }
            }
        }
    }
}

/*
 * Lets the user draw a strip cabinet inside a room as a chain of clicked points, previews it with
 * an offset back edge and length labels, and commits it when point picking is cancelled.
 * OnCommandRun clears the drawing state. Each OnGetPoint checks that the click is in the same room
 * through GetEdges, rounds it to 50-unit steps, and fixes the offset side once through
 * GetDirectionPoint. OnMouseMove draws the rubber-band preview with the same rounding and the same
 * signed offset. OnGetPointCancel joins the points and the stored offset into the body and commits
 * it, while Build and the grip methods rebuild the body from an existing base curve.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Compute.SDK;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Input.Custom;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using DrawEventArgs = Rhino.Display.DrawEventArgs;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture
{
    public class StripCabinet : FurnitureBaseObject
    {
        /// <summary>
        /// Clicked vertices in order: the first is stored as clicked, every later one after
        /// ResetPoint rounding; cleared on each command run.
        /// </summary>
        public List<Point3d> Points { get; set; }



        /// <summary>
        /// Id of the room the first accepted click fell in; 0 means no room yet, and later clicks
        /// in a different room are rejected.
        /// </summary>
        private long _workRoomId;
        /// <summary>
        /// Last offset of Points that came back as exactly one curve; a later failed or split
        /// offset leaves the previous value in place for OnGetPointCancel.
        /// </summary>
        private Curve _offsetCurve;
        /// <summary>
        /// Set once GetDirectionPoint succeeds, so the side chosen from the first segment lying on
        /// a wall is not changed by later segments.
        /// </summary>
        private bool _fixed;
        public override IShapeInput Input { get; set; } = new StripCabinetInputDto();
        public override string EnglishName => nameof(PeldatroObjectType.StripCabinet);
        /// <summary>
        /// Plane from the last wall collision, kept across mouse moves by NotSetPointShow.
        /// </summary>
        private Plane _plane;
        public override GeometryBase GripGeometry => (Input as StripCabinetInputDto).BaseCurve;
        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);
            _workRoomId = 0;
            _offsetCurve = null;
            _fixed = false;
            Points = new List<Point3d>();
            (Input as StripCabinetInputDto).Direction = 1;
        }

        protected override void SetMenuHandlerMap()
        {
            base.SetMenuHandlerMap();
        }

        /// <summary>
        /// Does nothing; geometry is only produced from an explicit input.
        /// </summary>
        public override void Build() { }

        /// <summary>
        /// Body gets a copy of the base curve, plus the offset curve and two end caps joining
        /// matching ends when the offset yields exactly one curve; otherwise only the copy. The
        /// argument then becomes Input.
        /// </summary>
        public override void Build(IShapeInput input)
        {
            var depth = (input as StripCabinetInputDto).Depth;
            var baseCurve = (input as StripCabinetInputDto).BaseCurve;
            var direction = (input as StripCabinetInputDto).Direction;
            // Depth 600 with Direction -1 gives an offset distance of -600, which puts the back
            // edge on the other side of the base curve.
            Curve[] curves = baseCurve.Offset(Plane.WorldXY, direction * depth, 1, CurveOffsetCornerStyle.Sharp);
            List<Curve> curves_1 = new List<Curve>();
            curves_1.Add(baseCurve.DuplicateCurve());
            if (curves != null && curves.Count() == 1)
            {
                curves_1.Add(curves[0]);
                curves_1.Add(new LineCurve(baseCurve.PointAtStart, curves[0].PointAtStart));
                curves_1.Add(new LineCurve(baseCurve.PointAtEnd, curves[0].PointAtEnd));
            }

            (input as StripCabinetInputDto).Body = curves_1;
            Input = input;
        }

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            // Before the first click there is nothing to rubber-band, so wall dimensions are shown
            // instead.
            if (Points.Count > 0)
            {

                for (int i = 0; i < Points.Count - 1; i++)
                {
                    e.Display.DrawCurve(new LineCurve(Points[i], Points[i + 1]), Color.Red);
                }

                // The preview segment ends at the rounded point that a click here would store, not
                // at the raw cursor.
                var last = ResetPoint(Points.Last(), e.CurrentPoint);
                e.Display.DrawCurve(new LineCurve(Points.Last(), last), Color.Red);
                var innerPoint = CheckInnerPoint(Points, last);
                var show = new List<Point3d>(Points);
                show.Add(last);
                DrawDimension(e, show);
                var pol = new List<Point3d>(Points);
                // The cursor point joins the offset preview only when CheckInnerPoint accepts it;
                // otherwise only confirmed points are offset and the end cap at the cursor is not
                // drawn.
                if (innerPoint)
                {
                    pol.Add(last);
                }

                var temp_curve = new PolylineCurve(pol).Offset(Plane.WorldXY, (Input as StripCabinetInputDto).Depth * (Input as StripCabinetInputDto).Direction, 1, CurveOffsetCornerStyle.Sharp);
                if (temp_curve != null && temp_curve.Count() == 1)
                {
                    e.Display.DrawCurve(temp_curve[0], Color.Red);
                    e.Display.DrawCurve(new LineCurve(Points[0], temp_curve[0].PointAtStart), Color.Red);
                    if (innerPoint)
                    {
                        e.Display.DrawCurve(new LineCurve(last, temp_curve[0].PointAtEnd), Color.Red);
                    }
                }
            }
            else
            {
                NotSetPointShow(e);
            }
        }

        /// <summary>
        /// Builds a closed outline from the points, the reversed offset and the first point again.
        /// Returns false when the mouse point, or that point shifted Depth toward the offset side,
        /// falls inside or on that outline. Also returns false when the offset fails or is not a
        /// polyline, and true when the outline does not close.
        /// </summary>
        private bool CheckInnerPoint(List<Point3d> points ,Point3d mousePoint)
        {
            var curve = new PolylineCurve(points);
            var pat_offset = curve.Offset(Plane.WorldXY, (Input as StripCabinetInputDto).Depth * (Input as StripCabinetInputDto).Direction, 1, CurveOffsetCornerStyle.Sharp);
            if (pat_offset != null && pat_offset.Count() == 1 && pat_offset[0].TryGetPolyline(out Polyline polyline))
            {
                // direction is the offset's side of the curve, read at the offset midpoint; it is
                // 0 if that midpoint is within 1 unit, and then no rotation is applied below.
                TryGetRelativePosition(curve, pat_offset[0].MidPoint(), out int direction);
                List<Point3d> list = new List<Point3d>(points);
                // Reversing makes the outline run forward along the points and back along the
                // offset, so appending the first point closes the loop.
                polyline.Reverse();
                foreach (var item in polyline)
                {
                    list.Add(item);
                }
                list.Add(points.First());
                var test = new PolylineCurve(list);
                if (test.IsClosed)
                {
                    if (test.Contains(mousePoint, Plane.WorldXY, 1) == PointContainment.Inside || test.Contains(mousePoint, Plane.WorldXY, 1) == PointContainment.Coincident)
                    {
                        return false;
                    }

                    // The drag direction is turned a quarter turn toward the offset side:
                    // clockwise for 1, counterclockwise for -1, matching the signs
                    // TryGetRelativePosition returns.
                    Vector3d test_vec = mousePoint - points.Last();
                    test_vec.Unitize();
                    if (direction == -1)
                    {
                        test_vec.Rotate(Math.PI / 2, Plane.WorldXY.ZAxis);
                    }
                    else if (direction == 1)
                    {
                        test_vec.Rotate(-Math.PI / 2, Plane.WorldXY.ZAxis);
                    }
                    var test_pt = new Point3d(mousePoint);
                    test_pt.Transform(Transform.Translation(test_vec * (Input as StripCabinetInputDto).Depth));
                    if (test.Contains(test_pt, Plane.WorldXY, 1) == PointContainment.Inside || test.Contains(test_pt, Plane.WorldXY, 1) == PointContainment.Coincident)
                    {
                        return false;
                    }
                }
                return true;

            }

            return false;
        }

        /// <summary>
        /// For each segment it draws its rounded length on a copy shifted 100 units to the left of
        /// the segment direction. Two light-gray arrows run from the points MoveBy gives 200 units
        /// either side of the midpoint out to the copy's ends, with 150-unit text.
        /// </summary>
        private void DrawDimension(GetPointDrawEventArgs e,List<Point3d> points)
        {
            for (int i = 0; i < points.Count - 1; i++)
            {
                Curve temp_Line = new LineCurve(points[i], points[i + 1]);
                Point3d mide = temp_Line.MidPoint();
                Vector3d vec2 = points[i + 1] - points[i];
                vec2.Unitize();
                Vector3d normal = new Vector3d(vec2);
                normal.Rotate(Math.PI / 2, Plane.WorldXY.ZAxis);
                Plane dimPlane = RotatePlane(new Plane(mide, vec2, normal));
                // The copy is shifted after dimPlane is built, so the plane origin is moved to the
                // shifted midpoint just below.
                temp_Line.Translate(normal * 100);

                mide = temp_Line.MidPoint();
                dimPlane.Origin = mide;
                Point3d arrowStartPoint = mide.MoveBy(temp_Line, -200);
                Point3d arrowEndPoint = mide.MoveBy(temp_Line, +200);

                e.Display.DrawArrow(new Line(arrowStartPoint, temp_Line.PointAtStart), Color.LightGray);
                e.Display.DrawArrow(new Line(arrowEndPoint, temp_Line.PointAtEnd), Color.LightGray);
                e.Display.Draw3dText(Math.Round(temp_Line.GetLength()).ToString(), Color.LightGray, dimPlane, 150, null, false, false, Rhino.DocObjects.TextHorizontalAlignment.Center, Rhino.DocObjects.TextVerticalAlignment.Bottom);
            }
        }

        /// <summary>
        /// Keeps the direction from the last point to the mouse but rounds the distance to a
        /// multiple of 50. For a distance of 1234, 1234/50 = 24.68 rounds to 25, giving 1250. A
        /// distance of 20 rounds to 0, and Math.Round sends halves to even, so 125 becomes 100.
        /// </summary>
        private Point3d ResetPoint(Point3d lastPoint, Point3d mousePoint)
        {
            Vector3d vec = mousePoint - lastPoint;
            vec.Unitize();
            Point3d newPoint = new Point3d(lastPoint);

            var distan = (int)System.Math.Round(mousePoint.DistanceTo(lastPoint) / 50d) * 50;
            newPoint.Transform(Transform.Translation(vec*distan));
            return newPoint;
        }

        protected override void OnBeforeGetPoint(BaseGetPoint baseGetPoint)
        {
            base.OnBeforeGetPoint(baseGetPoint);
            if (Points.Count > 0)
            {
                // Rubber-banding and relative input start from the last confirmed vertex.
                baseGetPoint.SetBasePoint(Points.Last(), true);
                baseGetPoint.DrawLineFromPoint(Points.Last(), true);
            }
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess)
            {
                return;
            }

            // On the first click, intersection snapping is added to the current snap modes, and
            // the previous modes are saved for OnGetPointCancel to restore.
            if (Points.Count == 0)
            {
                _oldModes = Rhino.ApplicationSettings.ModelAidSettings.OsnapModes;
                var newOsnap = Rhino.ApplicationSettings.OsnapModes.Intersection;
                Rhino.ApplicationSettings.ModelAidSettings.OsnapModes = _oldModes | newOsnap;
            }

            // The click must lie inside or on a boundary of a room on the current floor; otherwise
            // only a log message is written.
            if (GetEdges(point,out Polyline edges,out long roomId))
            {
                // A nonzero stored id means the cabinet already belongs to a room, so a click in
                // another room is logged and ignored.
                if (_workRoomId != 0 && _workRoomId != roomId)
                {
                    Log.Information("请不要跨房间布置条柜");
                    return;
                }
                _workRoomId = roomId;
              
                if(Points.Count == 0 ) {
                    Points.Add(point);
                }
                else
                {
                    var resetPoint = ResetPoint(Points.Last(),point);
                    // A click that rounds to zero length adds no duplicate vertex.
                    if (resetPoint.EpsilonEquals(Points.Last(), 1e-6))
                    {
                        return;
                    }
                    Points.Add(resetPoint);
                }
                
                if(Points.Count > 1)
                {
                    // The wall test runs on the segment from the previous vertex to the raw click
                    // rather than to the rounded vertex just stored.
                    if(!_fixed && GetDirectionPoint(edges, Points.ElementAt(Points.Count - 2), point, out int direction))
                    {
                        _fixed = true;
                        (Input as StripCabinetInputDto).Direction = direction;
                    }
                    // The offset is redone from all points after each click, so _offsetCurve
                    // follows the newest vertices whenever it comes back as one curve.
                    var temp_curve = new PolylineCurve(Points).Offset(Plane.WorldXY, (Input as StripCabinetInputDto).Depth * (Input as StripCabinetInputDto).Direction, 1, CurveOffsetCornerStyle.Sharp);
                    if(temp_curve != null && temp_curve.Count() == 1)
                    {
                        _offsetCurve = temp_curve[0];
                    }
                }
            }
            else
            {
                Log.Information("请确认在房间内布置条柜");
            }
        }

        /// <summary>
        /// Cancelling ends drawing. With two or more points the base curve and joined outline are
        /// stored and the input is committed; with fewer, the base cancel runs. Snap modes are
        /// restored in both cases.
        /// </summary>
        protected override async void OnGetPointCancel()
        {
            var input = Input as StripCabinetInputDto;
            input.Body = new List<Curve>();
            Rhino.ApplicationSettings.ModelAidSettings.OsnapModes = _oldModes;
            if (Points.Count > 1)
            {
                input.BaseCurve = new PolylineCurve(Points);
                if(_offsetCurve != null)
                {
                    // Base curve, offset and the two end caps are joined, and only the first
                    // joined curve is kept in Body.
                    var testCreate = Curve.JoinCurves(new List<Curve>() { input.BaseCurve, _offsetCurve,
                        new LineCurve(input.BaseCurve.PointAtStart,_offsetCurve.PointAtStart),
                        new LineCurve(input.BaseCurve.PointAtEnd,_offsetCurve.PointAtEnd)});
                    input.Body.Add(testCreate[0]);
                }
                await Workspace.Instance.CommitInputAsync(Input, "add", "input");
            }
            else
            {
                base.OnGetPointCancel();
            }
        }
        /// <summary>
        /// Tells which side of the curve a point lies on from the cross product of the offset
        /// vector and the tangent at the closest point. For a curve along +X, (0,-5) gives Z = 5,
        /// so 1 (right), and (0,5) gives -1 (left). Points within 1 unit give 0. Returns false only
        /// when ClosestPoint fails.
        /// </summary>
        private bool TryGetRelativePosition(Curve curve, Point3d point, out int direction)
        {
            direction = 0;
            if (curve.ClosestPoint(point, out double param))
            {
                var closestPoint = curve.PointAt(param);
                if (point.DistanceToSquared(closestPoint) < 1)
                {
                    direction = 0;
                }
                else
                {
                    var v1 = point - closestPoint;
                    var v2 = curve.TangentAt(param);
                    if (Vector3d.CrossProduct(v1, v2).Z > 0)
                    {
                        direction = 1;
                    }
                    else
                    {
                        direction = -1;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the first room on the current floor whose boundary contains or touches the
        /// point, as a polyline, with roomId -1 when none matches. A matching room whose boundary
        /// is not a polyline is passed over and the search continues.
        /// </summary>
        private bool GetEdges(Point3d mousePoint, out Polyline edges, out long roomId)
        {
            edges = null;
            roomId = -1;

            if (CurFloorRooms.Count > 0)
            {
                foreach (var room in CurFloorRooms)
                {
                    var test = room.Boundary.Contains(mousePoint, Rhino.Geometry.Plane.WorldXY,1);
                    if (test != Rhino.Geometry.PointContainment.Outside)
                    {
                        // The boundary is cloned so reversing it does not change the room's own
                        // curve.
                        var curve = room.Boundary.DeepClone();
                        // Boundaries are forced counterclockwise so the left-hand normal in
                        // GetDirectionPoint points into the room.
                        if (curve.ClosedCurveOrientation() == Rhino.Geometry.CurveOrientation.Clockwise)
                            curve.Reverse();

                        if (curve.TryGetPolyline(out Polyline polyline))
                        {
                            edges = polyline;
                            roomId = room.Id;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the room edge that both ends of the segment lie on (within 1 unit), then tests a
        /// point 300 units to the left of that edge, inside the counterclockwise room, to learn which side
        /// of the segment faces into the room.
        /// </summary>
        private bool GetDirectionPoint(Polyline edges, Point3d start, Point3d end, out int direction)
        {
            // Edges are tested in order, and the first edge within 1 unit of both segment ends
            // decides the direction.
            for (int i = 0; i < edges.Count - 1;i++)
            {
                Line testLine = new Line(edges[i], edges[i + 1]);
                var dis1 = testLine.MinimumDistanceTo(start);
                if (System.Math.Abs(testLine.MinimumDistanceTo(end)) < 1 && System.Math.Abs(dis1) < 1)
                {

                    Point3d mide = new Line(start, end).GetMidPoint();

                    var norVec = edges[i + 1] - edges[i];
                    norVec.Unitize();
                    // A quarter turn counterclockwise gives the edge's left normal. For an edge
                    // along +X the test point moves 300 units toward +Y, so a segment drawn left
                    // to right along it yields -1.
                    norVec.Rotate(Math.PI / 2, Plane.WorldXY.ZAxis);
                    mide.Transform(Transform.Translation(norVec * 300));

                    if (TryGetRelativePosition(new LineCurve(start, end), mide, out direction))
                    {
                        return true;
                    }

                }
            }

            // No wall holds the segment, so _fixed stays false in OnGetPoint and the next segment
            // is tried.
            direction = 0;
            return false;

        }

        /// <summary>
        /// Before the first click, when CheckCollision finds a wall within 500 of the cursor, it
        /// draws the x and y dimension chains ComputeDimension returns for that edge. Collided is
        /// only ever set true here, so dimensions keep showing after the cursor leaves the wall.
        /// </summary>
        private void NotSetPointShow(GetPointDrawEventArgs e)
        {
            if (CheckCollision(e.CurrentPoint, 500, out LineCurve collidedEdge, out Plane plane2))
            {
                Collided = true;
                CollidedEdge = collidedEdge;
                _plane = plane2;
            }

            if (Collided)
            {
                // The origin comes from this move's CheckCollision output while the axes come from
                // the stored _plane.
                var tempPlane = new Plane(plane2.Origin, _plane.XAxis, _plane.YAxis);
                if (ResetOrigin(tempPlane, CollidedEdge, out Plane tempNewOrigin))
                {

                    _plane = tempNewOrigin;
                    ComputeDimension(CollidedEdge, _plane, 0, 0, out List<Point3d> xDimen, out List<Point3d> yDimen);
                    // Each link of the chain is drawn like DrawDimension, but in the wall plane's
                    // orientation and without a side shift.
                    for (int i = 0; i < xDimen.Count() - 1; i++)
                    {
                        Curve temp_Line = new LineCurve(xDimen[i], xDimen[i + 1]);
                        Point3d mide = temp_Line.MidPoint();
                        Point3d arrowStartPoint = mide.MoveBy(temp_Line, -200);
                        Point3d arrowEndPoint = mide.MoveBy(temp_Line, +200);
                        Plane dimPlane = RotatePlane(new Plane(mide, _plane.XAxis, _plane.YAxis));

                        e.Display.DrawArrow(new Line(arrowStartPoint, temp_Line.PointAtStart), Color.LightGray);
                        e.Display.DrawArrow(new Line(arrowEndPoint, temp_Line.PointAtEnd), Color.LightGray);
                        e.Display.Draw3dText(Math.Round(temp_Line.GetLength()).ToString(), Color.LightGray, dimPlane, 150, null, false, false, Rhino.DocObjects.TextHorizontalAlignment.Center, Rhino.DocObjects.TextVerticalAlignment.Bottom);
                    }

                    // The y chain is drawn exactly like the x chain.
                    for (int i = 0; i < yDimen.Count() - 1; i++)
                    {
                        Curve temp_Line = new LineCurve(yDimen[i], yDimen[i + 1]);
                        Point3d mide = temp_Line.MidPoint();
                        Point3d arrowStartPoint = mide.MoveBy(temp_Line, -200);
                        Point3d arrowEndPoint = mide.MoveBy(temp_Line, +200);
                        Plane dimPlane = RotatePlane(new Plane(mide, _plane.XAxis, _plane.YAxis));

                        e.Display.DrawArrow(new Line(arrowStartPoint, temp_Line.PointAtStart), Color.LightGray);
                        e.Display.DrawArrow(new Line(arrowEndPoint, temp_Line.PointAtEnd), Color.LightGray);
                        e.Display.Draw3dText(Math.Round(temp_Line.GetLength()).ToString(), Color.LightGray, dimPlane, 150, null, false, false, Rhino.DocObjects.TextHorizontalAlignment.Center, Rhino.DocObjects.TextVerticalAlignment.Bottom);
                    }
                }
            }
        }

        /// <summary>
        /// Each base-curve vertex becomes one grip; two vertices at the same point share one grip.
        /// </summary>
        public override Dictionary<Point3d, Action<Point3d, Point3d>> GetGripHandlerMap()
        {
            // Every grip calls the same GripHandler; a base curve that is not a polyline yields an
            // empty map.
            Dictionary<Point3d, Action<Point3d, Point3d>> res = new Dictionary<Point3d, Action<Point3d, Point3d>>();
            if ((Input as StripCabinetInputDto).BaseCurve.TryGetPolyline(out Polyline polyline))
            {
                for (int i = 0; i < polyline.Count(); i++)
                {
                    res[polyline[i]] = GripHandler;
                }
                return res;
            }
            return new Dictionary<Point3d, Action<Point3d, Point3d>>();
        }

        /// <summary>
        /// Only updates the preview: every vertex within 1 unit of the dragged grip's original
        /// point moves, so coincident vertices move together. Body and BaseCurve are left
        /// unchanged.
        /// </summary>
        public override void GripHandler(Point3d original, Point3d point)
        {
            if ((Input as StripCabinetInputDto).BaseCurve.TryGetPolyline(out Polyline polyline))
            {
                List<Point3d> newPoints = new List<Point3d>();
                foreach (var curvePoint in polyline)
                {
                    if (curvePoint.EpsilonEquals(original, 1))
                    {
                        newPoints.Add(point);
                    }
                    else
                    {
                        newPoints.Add(curvePoint);
                    }
                }
                var temp_curve = new PolylineCurve(newPoints);
                var temp_curve_1 = temp_curve.Offset(Plane.WorldXY, (Input as StripCabinetInputDto).Depth * (Input as StripCabinetInputDto).Direction, 1, CurveOffsetCornerStyle.Sharp);
                _previewGeometries.Clear();
                _previewGeometries.Add(temp_curve);
                if (temp_curve_1 != null && temp_curve_1.Count() == 1)
                {
                    _previewGeometries.Add(temp_curve_1[0]);
                    _previewGeometries.Add(new LineCurve(temp_curve.PointAtStart, temp_curve_1[0].PointAtStart));
                    _previewGeometries.Add(new LineCurve(temp_curve.PointAtEnd, temp_curve_1[0].PointAtEnd));
                }
            }
        }

        /// <summary>
        /// Each vertex takes the current location of the first grip whose original location is
        /// within 1 unit, and untouched vertices stay. Body is rebuilt as separate pieces rather
        /// than the single joined outline OnGetPointCancel stores.
        /// </summary>
        public override void GripOver(params PeldatroGrip[] grips)
        {
            var input = Input as StripCabinetInputDto;
            if (input.BaseCurve.TryGetPolyline(out Polyline polyline))
            {
                List<Point3d> newPoints = new List<Point3d>();
                foreach (var curvePoint in polyline)
                {
                    var grip = grips.FirstOrDefault(x => x.OriginalLocation.EpsilonEquals(curvePoint, 1));
                    if (grip != null)
                    {
                        newPoints.Add(grip.CurrentLocation);
                    }
                    else
                    {
                        newPoints.Add(curvePoint);
                    }
                }
                var temp_curve = new PolylineCurve(newPoints);
                var temp_curve_1 = temp_curve.Offset(Plane.WorldXY, (Input as StripCabinetInputDto).Depth * (Input as StripCabinetInputDto).Direction, 1, CurveOffsetCornerStyle.Sharp);

                input.Body.Clear();
                input.Body.Add(temp_curve);
                if (temp_curve_1 != null && temp_curve_1.Count() == 1)
                {
                    input.Body.Add(temp_curve_1[0]);
                    input.Body.Add(new LineCurve(temp_curve.PointAtStart, temp_curve_1[0].PointAtStart));
                    input.Body.Add(new LineCurve(temp_curve.PointAtEnd, temp_curve_1[0].PointAtEnd));
                }

                // BaseCurve is replaced after Body is built from the new points, so the next grip
                // map is placed on the moved vertices.
                input.BaseCurve = temp_curve;
            }
        }
    }
}

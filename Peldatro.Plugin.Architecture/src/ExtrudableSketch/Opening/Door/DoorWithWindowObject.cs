/*
 * Builds and previews a door with optional windows on either side, placed on the wall found at the
 * current cursor point. Build(IShapeInput) fills in default leaf widths, takes the thickness, id
 * and local plane from that wall, then generates the base curve, contour, frame shapes and sill
 * lines in that order, because each step reads what the previous one wrote. The parameterless
 * Build runs it and then draws dimensions, the hint text and preview geometry. _splitPoints,
 * _borderPlane, _isWallLocate and _wallOutput are written while the plane is computed and read
 * later by DrawDimensionLines, so Build(IShapeInput) must run before any drawing.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Door
{
    public class DoorWithWindowObject : WallOpeningBaseObject
    {
        public override string EnglishName => Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.DoorWithWindow);
        public override IShapeInput Input { get; set; } = new DoorWithWindowInputDTO();
        /// <summary>
        /// Ordered points on the wall border: the gap's left bound, the opening's left edge, its
        /// right edge, and the gap's right bound. ResetPlane writes it only when it succeeds, and
        /// DrawDimensionLines reads it only when _isWallLocate is false.
        /// </summary>
        private List<Point3d> _splitPoints = new List<Point3d>();
        /// <summary>
        /// Border plane from PlaneAtBorder. Its YAxis sets the direction the dimension lines are
        /// offset, and its Normal orients their text.
        /// </summary>
        private Plane _borderPlane;
        /// <summary>
        /// True when the door could not be fitted into a gap bounded on both sides. ResetPlane sets
        /// it at the start of every call and clears it only on full success; while it is true,
        /// dimensions fall back to WallLocate.
        /// </summary>
        private bool _isWallLocate = false;
        private WallOutputDto? _wallOutput;
        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);
            // Removing the handler before adding it keeps exactly one subscription, even when the
            // command runs repeatedly on this object.
            Workspace.Instance.KeyEvent -= PreviewShift_Key;
            Workspace.Instance.KeyEvent += PreviewShift_Key;
        }

        public override void Build()
        {

            Build(Input);

            // Dimensions and preview geometry are added only when Build(Input) left ErrorMsg null,
            // so nothing is drawn when, for example, no wall was found.
            if (ErrorMsg is null)
            {

                DrawDimensionLines(_splitPoints);
                ShowHitText();

                var opening= Input as WallOpeningBaseInputDTO;
                _previewGeometries.Add(opening!.BaseCurve);
                _previewGeometries.Add(opening.Contour);
                // FrameShape may be empty when neither leaf nor window has a positive width; the
                // base curve and contour are still shown.
                if (opening.FrameShape.Count > 0)
                {
                    _previewGeometries.AddRange(opening.FrameShape);
                }
            }
        }
        public override void Build(IShapeInput input)
        {
            if (input is DoorWithWindowInputDTO doorInput)
            {
                //处理默认参数问题
                if (doorInput.DoorLeftWidth == 0)
                {
                    doorInput.DoorRightWidth = doorInput.DoorWidth;
                }
                else if (doorInput.DoorRightWidth == 0)
                {
                    doorInput.DoorLeftWidth = doorInput.DoorWidth;
                }

                Input = input;
                ErrorMsg = null;
                Clear();
                //只有是修改的情况下才会更新插入点
                if (doorInput.Id != 0)
                {
                    UpdateCurrentPoint(doorInput);
                }

                // The wall lookup always uses _currentPoint. For a new door that is the cursor
                // position; for an edited one it was just refreshed from the stored input.
                var wall = FindWall(_currentPoint);
                _wallOutput = wall;
                _wallBase = wall;
                // Cleared on every build so that repeated previews do not accumulate old leaves
                // and window lines.
                doorInput.FrameShape.Clear();
                if (wall is not null)
                {
                    // Wall thickness is the sum of both side widths, e.g. 120 + 120 = 240. The
                    // contour and sill lines are offset by half of it, 120, to each face.
                    doorInput.Thickness = wall.LeftWidth + wall.RightWidth;
                    doorInput.WallId = wall.Id;
                    // The plane must be set first: GenerateBaseCurve maps local coordinates into
                    // it, and GenerateContour and the sill steps offset along its axes.
                    doorInput.Plane = GeneratePlane(wall);
                    GenerateBaseCurve(doorInput);
                    GenerateContour(doorInput);
                    GenerateFrameShapes(doorInput);
                    GenerateSillLines(doorInput);
                    IsPlacementValid();
                }
                else
                {
                    ErrorMsg = $"请注意，{doorInput?.Name}必须位于墙体上";
                }
            }
        }

        protected override void ShowHitText()
        {
            // Uses world X and Y axes at the opening origin, so the hint lies flat at text height
            // 100 whatever the wall direction.
            Plane plane = new Plane(((Input as WallOpeningBaseInputDTO)!.Plane).Origin, Vector3d.XAxis, Vector3d.YAxis);
            _getPointDrawEventArgs.Display.Draw3dText("shift左右翻转", Color.LightGray, plane, 100, null, false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
        }

        private Plane GeneratePlane(WallOutputDto wall)
        {
            // Starts from the wall's center-curve plane at the cursor and keeps it unless
            // ResetPlane finds a bounded gap between neighbouring openings or wall ends.
            var plane = wall.PlaneAtCenterCurve(_currentPoint);
            if (ResetPlane(wall, plane, out var newPlane))
            {
                plane = newPlane;
            }

            return plane;
        }

        private bool ResetPlane(WallOutputDto wall, Plane oldPlane, out Plane newPlane)
        {
            _isWallLocate = true;
            newPlane = default;
            var wallOpenings = GetWallOpeningsOnWall(wall.Id);
            // With no other openings on this wall, the method returns false at once and dimensions
            // fall back to WallLocate.
            if (wallOpenings.Any() && GetWallCenterCurve(wall, out var wallCurve))
            {
                // Maps points into a frame where the cursor is the origin and X runs along the
                // wall, so the sign of X tells which side of the cursor a point lies on.
                Transform xtrans = Transform.PlaneToPlane(oldPlane, Plane.WorldXY);
                var border = wall.PlaneAtBorder(_currentPoint, out var borderCurve);
                var curves = wallOpenings.Select(x => x.BaseCurve).ToList();
                List<Point3d> splitPoints = new List<Point3d>();
                foreach (var curve in curves)
                {
                    if (borderCurve.ClosestPoint(curve.PointAtStart, out var startT))
                    {
                        splitPoints.Add(borderCurve.PointAt(startT));
                    }

                    if (borderCurve.ClosestPoint(curve.PointAtEnd, out var endT))
                    {
                        splitPoints.Add(borderCurve.PointAt(endT));
                    }
                }

                // The wall border's ends are added only after at least one opening edge was
                // projected, so a wall end can bound the gap when the other openings lie on one
                // side.
                if (splitPoints.Count > 0)
                {
                    splitPoints.Add(new Point3d(borderCurve.PointAtStart));
                    splitPoints.Add(new Point3d(borderCurve.PointAtEnd));
                    List<Point3d> xSplitPoints = new List<Point3d>();
                    splitPoints.ForEach(x =>
                    {
                        var newPt = new Point3d(x);
                        newPt.Transform(xtrans);
                        xSplitPoints.Add(newPt);
                    });

                    var pos1 = -1;
                    var pos2 = -1;
                    var min = double.MaxValue;
                    var max = double.MaxValue;
                    // Finds the nearest point with negative X (pos1) and the nearest with positive
                    // X (pos2); points exactly at X = 0 are ignored. Example: local X values
                    // -1500, -300, 800 and 2500 give the gap -300 to 800, 1100 long. Despite its
                    // name, max holds the smallest positive X.
                    for (int i = 0; i < xSplitPoints.Count; i++)
                    {
                        if (xSplitPoints[i].X < 0)
                        {
                            if (-xSplitPoints[i].X < min)
                            {
                                min = -xSplitPoints[i].X;
                                pos1 = i;
                            }
                        }

                        if (xSplitPoints[i].X > 0)
                        {
                            if (xSplitPoints[i].X < max)
                            {
                                max = xSplitPoints[i].X;
                                pos2 = i;
                            }
                        }
                    }

                    if (pos1 != -1 && pos2 != -1)
                    {
                        if (borderCurve.ClosestPoint(splitPoints[pos1], out var t1) &&
                            borderCurve.ClosestPoint(splitPoints[pos2], out var t2))
                        {
                            // The gap becomes a straight line between the two bounds, even if the
                            // original border curve was not straight.
                            borderCurve = new LineCurve(borderCurve.PointAt(t1), borderCurve.PointAt(t2));
                            if (SplitPointsOnCurve(borderCurve, oldPlane, out var origin, out var userSplitPoints))
                            {
                                _isWallLocate = false;
                                _borderPlane = border;
                                _splitPoints = userSplitPoints;
                                // The snapped origin lies on the border; projecting it back onto
                                // the center curve keeps the opening centered in the wall
                                // thickness, with the old axes kept.
                                wallCurve.ClosestPoint(origin, out var wt);
                                origin = wallCurve.PointAt(wt);
                                newPlane = new Plane(origin, oldPlane.XAxis, oldPlane.YAxis);
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        private bool SplitPointsOnCurve(Curve curve, Plane oldPlane, out Point3d newOrigin,
            out List<Point3d> splitPoints)
        {
            var input = Input as DoorWithWindowInputDTO;
            var origin = oldPlane.Origin;
            // The cursor origin is projected onto the gap line and then passed through
            // ClosestFiftyPoint to give the door's new center.
            if (curve.ClosestPoint(origin, out var t))
            {
                var pt = curve.PointAt(t);
                newOrigin = curve.ClosestFiftyPoint(pt);
                var xtrans = Transform.PlaneToPlane(oldPlane, Plane.WorldXY);
                var pt1 = new Point3d(newOrigin);
                // pt1 is the right outer edge and pt2 the left outer edge, at door half-width plus
                // the window width on that side. Example: DoorWidth 900, LeftWindowWidth 600 and
                // RightWindowWidth 400 put pt2 at -1050 and pt1 at +850 from the center.
                pt1.Transform(Transform.Translation(oldPlane.XAxis * (input!.DoorWidth * 0.5 + input.RightWindowWidth)));
                var pt2 = new Point3d(newOrigin);
                pt2.Transform(Transform.Translation(-oldPlane.XAxis * (input.DoorWidth * 0.5 + input.LeftWindowWidth)));
                // Only a clone is moved into local coordinates, so the returned end points stay in
                // world coordinates.
                var newBorderCurve = curve.DeepClone<Curve>();
                newBorderCurve.Transform(xtrans);
                // The gap end with negative local X is listed first, so the points read left to
                // right along the plane X axis and yield left clearance, total width and right
                // clearance.
                if (newBorderCurve.PointAtStart.X < 0)
                {
                    splitPoints = new List<Point3d>() { curve.PointAtStart, pt2, pt1, curve.PointAtEnd };
                }
                else
                {
                    splitPoints = new List<Point3d>() { curve.PointAtEnd, pt2, pt1, curve.PointAtStart };
                }

                return true;
            }

            // On failure the outputs are default and null; the caller only uses them when true is
            // returned.
            newOrigin = default;
            splitPoints = null;
            return false;
        }

        private void DrawDimensionLines(List<Point3d> splitPoints)
        {
            var input = Input as DoorWithWindowInputDTO;
            if (_isWallLocate)
            {
                // Reference point is the base curve midpoint moved 5 units along the plane Y axis
                // before it is handed to WallLocate as the center.
                var pt = input!.BaseCurve.MidPoint();
                pt.Transform(Transform.Translation(input.Plane.YAxis * 5));
                WallLocate(_wallOutput!, pt, input.Width);
                return;
            }

            // Each consecutive pair gives one dimension, so the four split points produce three
            // dimensions.
            for (int i = 0; i < splitPoints.Count - 1; i++)
            {
                var line2 = new LineCurve(splitPoints[i], splitPoints[i + 1]);
                // Dimension lines are drawn 300 units off the border along the border plane Y
                // axis. Each gets two arrows running outward from 200 units either side of its
                // midpoint, and its rounded length as text.
                line2.Translate(_borderPlane.YAxis * 300);

                var midPt = line2.MidPoint();
                var pt1 = midPt.MoveBy(line2, -200);
                var pt2 = midPt.MoveBy(line2, 200);
                _getPointDrawEventArgs.Display.DrawArrow(new Line(pt1, line2.PointAtStart), Color.LightGray);
                _getPointDrawEventArgs.Display.DrawArrow(new Line(pt2, line2.PointAtEnd), Color.LightGray);
                _getPointDrawEventArgs.Display.Draw3dText(Math.Round(line2.GetLength()).ToString(), Color.LightGray,
                    new Plane(midPt, _borderPlane.Normal), 100, null, false, false,
                    TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
            }
        }

        private void WallLocate(WallOutputDto wall, Point3d center, int width)
        {
            // Nothing is drawn when either border, the base curve or its validity is missing.
            if (wall?.LeftBorder is null || wall.RightBorder is null || wall.BaseCurve is null ||
                !wall.BaseCurve.IsValid)
            {
                return;
            }

            var border = wall.PlaneAtBorder(center, out var curve);
            var guideCurve = curve.DuplicateCurve();
            guideCurve.Translate(border.YAxis * 300);
            if (!guideCurve.ClosestPoint(border.Origin, out var t))
            {
                return;
            }

            var pt = guideCurve.PointAt(t);
            Curve[] curves = null;
            // If the projected point lies within 1 unit of either end of the guide curve, the
            // whole guide curve is shown as a single dimension.
            if (pt.EpsilonEquals(guideCurve.PointAtStart, 1) || pt.EpsilonEquals(guideCurve.PointAtEnd, 1))
            {
                curves = new Curve[] { guideCurve };
            }
            else if (width > 0)
            {
                // width is an int, so width / 2 uses integer division: a width of 901 gives
                // offsets of 450. Splitting at both parameters yields the left clearance, the
                // opening and the right clearance.
                var pt1 = pt.MoveBy(guideCurve, -width / 2);
                var pt2 = pt.MoveBy(guideCurve, width / 2);
                guideCurve.ClosestPoint(pt1, out var t1);
                guideCurve.ClosestPoint(pt2, out var t2);
                curves = guideCurve.Split(new double[] { t1, t2 });
            }
            else
            {
                // Without a width, the guide curve is split at the projected point into two
                // clearances.
                curves = guideCurve.Split(t);
            }


            // Split can return null, for example when it cannot split at the given parameters; in
            // that case no dimension is drawn.
            if (curves is null)
            {
                return;
            }

            for (int i = 0; i < curves.Count(); i++)
            {
                var curve2 = curves[i];
                var midPt = curve2.MidPoint();
                var pt1 = midPt.MoveBy(curve2, -200);
                var pt2 = midPt.MoveBy(curve2, 200);
                _getPointDrawEventArgs.Display.DrawArrow(new Line(pt1, curve2.PointAtStart), Color.LightGray);
                _getPointDrawEventArgs.Display.DrawArrow(new Line(pt2, curve2.PointAtEnd), Color.LightGray);
                _getPointDrawEventArgs.Display.Draw3dText(Math.Round(curve2.GetLength()).ToString(), Color.LightGray,
                    new Plane(midPt, border.Normal), 100, null, false, false, TextHorizontalAlignment.Center,
                    TextVerticalAlignment.Middle);
            }
        }

        protected override void GenerateBaseCurve(WallOpeningBaseInputDTO? inputDTO)
        {
            if (inputDTO is DoorWithWindowInputDTO doorInput)
            {
                // Spans from the left window's outer end to the right window's outer end, centered
                // on the door. With DoorWidth 900, LeftWindowWidth 600 and RightWindowWidth 400,
                // the span runs from x -1050 to 850, 1900 long, before it is mapped into the
                // plane.
                var p1 = new Point3d(-doorInput.DoorWidth * 0.5 - doorInput.LeftWindowWidth, 0, 0);
                var p2 = new Point3d(doorInput.DoorWidth * 0.5 + doorInput.RightWindowWidth, 0, 0);
                var pl = new LineCurve(p1, p2);
                pl.Transform(Transform.PlaneToPlane(Plane.WorldXY, doorInput.Plane));
                doorInput.BaseCurve = pl;
            }
        }

        protected override void GenerateContour(WallOpeningBaseInputDTO? inputDTO)
        {
            if (inputDTO is DoorWithWindowInputDTO doorInput)
            {
                List<Point3d> pts = new List<Point3d>();
                var curve = inputDTO.BaseCurve.DeepClone<Curve>();
                var curve2 = inputDTO.BaseCurve.DeepClone<Curve>();


                // The base curve is offset by half the thickness to each wall face. The points are
                // taken start, end, end, start, then start again, which closes the outline into a
                // rectangle. BaseCurve must already exist.
                curve.Translate(doorInput.Plane.YAxis * inputDTO.Thickness * 0.5);
                pts.Add(curve.PointAtStart);
                pts.Add(curve.PointAtEnd);

                curve2.Translate(-doorInput.Plane.YAxis * inputDTO.Thickness * 0.5);

                pts.Add(curve2.PointAtEnd);
                pts.Add(curve2.PointAtStart);
                pts.Add(curve.PointAtStart);
                doorInput.Contour = new PolylineCurve(pts);
            }
        }

        protected override void GenerateFrameShapes(WallOpeningBaseInputDTO? inputDTO)
        {
            if (inputDTO is DoorWithWindowInputDTO doorInput)
            {
                if (doorInput.DoorLeftWidth > 0)
                {
                    // The left leaf is drawn open, perpendicular to the wall: a DoorThickness-wide
                    // strip that starts at the left jamb (x = -DoorWidth/2) and is DoorLeftWidth
                    // long along the plane Y axis.
                    var rec = new Rectangle3d(doorInput.Plane,
                        new Interval(-doorInput.DoorWidth / 2, -doorInput.DoorWidth / 2 + doorInput.DoorThickness),
                        new Interval(0, doorInput.DoorLeftWidth));
                    inputDTO.FrameShape.Add(rec.ToPolyline().ToPolylineCurve());
                    // Swing arc from the closed leaf tip to the open one, starting tangent to Y.
                    // For DoorWidth 900 and DoorLeftWidth 900 it runs from (450, 0) to (-450,
                    // 900), a quarter circle of radius 900 about the hinge at (-450, 0).
                    var arc = new ArcCurve(new Arc(
                        new Point3d(doorInput.DoorLeftWidth - 0.5 * doorInput.DoorWidth, 0,
                            0), Plane.WorldXY.YAxis, new Point3d(-0.5 * doorInput.DoorWidth,
                            doorInput.DoorLeftWidth,
                            0)));
                    arc.Transform(Transform.PlaneToPlane(Plane.WorldXY, doorInput.Plane));
                    inputDTO.FrameShape.Add(arc);
                }

                if (doorInput.DoorRightWidth > 0)
                {
                    // Mirror of the left leaf: the strip hangs from the right jamb at
                    // +DoorWidth/2, and its X interval runs back inward by DoorThickness.
                    var rec = new Rectangle3d(doorInput.Plane,
                        new Interval(doorInput.DoorWidth / 2,
                            doorInput.DoorWidth / 2 - doorInput.DoorThickness),
                        new Interval(0,
                            doorInput.DoorRightWidth));
                    inputDTO.FrameShape.Add(rec.ToPolyline().ToPolylineCurve());

                    // Quarter arc about the hinge at (+DoorWidth/2, 0), from the closed tip at
                    // (DoorWidth/2 - DoorRightWidth, 0) to the open tip.
                    var arc = new ArcCurve(new Arc(
                        new Point3d(
                            0.5 * doorInput.DoorWidth - doorInput.DoorRightWidth, 0,
                            0), Plane.WorldXY.YAxis,
                        new Point3d(0.5 * doorInput.DoorWidth, doorInput.DoorRightWidth,
                            0)));
                    arc.Transform(Transform.PlaneToPlane(Plane.WorldXY, doorInput.Plane));
                    inputDTO.FrameShape.Add(arc);
                }

                if (doorInput.LeftWindowWidth > 0)
                {
                    int windowOffset = 50;
                    var windowStart = new Point3d(doorInput.Plane.Origin);
                    windowStart.Transform(Transform.Translation(-doorInput.Plane.XAxis * doorInput.DoorWidth * 0.5));
                    var windowEnd = new Point3d(windowStart);
                    windowEnd.Transform(Transform.Translation(-doorInput.Plane.XAxis * doorInput.LeftWindowWidth));
                    var line1 = new LineCurve(windowStart, windowEnd);
                    var line2 = new LineCurve(windowStart, windowEnd);
                    line1.Translate(doorInput.Plane.YAxis * windowOffset * 0.5);
                    line2.Translate(-doorInput.Plane.YAxis * windowOffset * 0.5);
                    inputDTO.FrameShape.Add(line1);
                    inputDTO.FrameShape.Add(line2);
                }

                if (doorInput.RightWindowWidth > 0)
                {
                    int windowOffset = 50;
                    var windowStart = new Point3d(doorInput.Plane.Origin);
                    windowStart.Transform(Transform.Translation(doorInput.Plane.XAxis * doorInput.DoorWidth * 0.5));
                    var windowEnd = new Point3d(windowStart);
                    windowEnd.Transform(Transform.Translation(doorInput.Plane.XAxis * doorInput.RightWindowWidth));
                    var line1 = new LineCurve(windowStart, windowEnd);
                    var line2 = new LineCurve(windowStart, windowEnd);
                    line1.Translate(doorInput.Plane.YAxis * windowOffset * 0.5);
                    line2.Translate(-doorInput.Plane.YAxis * windowOffset * 0.5);
                    inputDTO.FrameShape.Add(line1);
                    inputDTO.FrameShape.Add(line2);
                }
            }
        }

        protected override void GenerateSillLines(WallOpeningBaseInputDTO? inputDTO)
        {
            if (inputDTO is DoorWithWindowInputDTO doorInput)
            {
                // A fresh list on each build, so sill lines never pile up across rebuilds.
                doorInput.SillLine = new List<Curve>();
                if (doorInput.LeftWindowWidth > 0)
                {
                    var windowStart = new Point3d(doorInput.Plane.Origin);
                    windowStart.Transform(Transform.Translation(-doorInput.Plane.XAxis * doorInput.DoorWidth * 0.5));
                    var windowEnd = new Point3d(windowStart);
                    windowEnd.Transform(Transform.Translation(-doorInput.Plane.XAxis * doorInput.LeftWindowWidth));
                    var line1 = new Line(windowStart, windowEnd);
                    var line2 = new Line(windowStart, windowEnd);
                    // The window's span is copied onto both wall faces, half the wall thickness
                    // each way.
                    line1.Transform(Transform.Translation(doorInput.Plane.YAxis * inputDTO.Thickness * 0.5));
                    line2.Transform(Transform.Translation(-doorInput.Plane.YAxis * inputDTO.Thickness * 0.5));

                    // A closing line across the wall thickness at the window's door-side end,
                    // joining the two faces.
                    inputDTO.SillLine.Add(new LineCurve(line2.From,
                        line1.From));
                    // The face lines go to SelectSillLine together with this window's bottom
                    // height, and whatever it returns is added.
                    inputDTO.SillLine.AddRange(
                        SelectSillLine(new List<Line>() { line1, line2 }, doorInput.LeftWindowBottomHeight));
                }

                if (doorInput.RightWindowWidth > 0)
                {
                    var windowStart = new Point3d(doorInput.Plane.Origin);
                    windowStart.Transform(Transform.Translation(doorInput.Plane.XAxis * doorInput.DoorWidth * 0.5));
                    var windowEnd = new Point3d(windowStart);
                    windowEnd.Transform(Transform.Translation(doorInput.Plane.XAxis * doorInput.RightWindowWidth));
                    var line1 = new Line(windowStart, windowEnd);
                    var line2 = new Line(windowStart, windowEnd);
                    line1.Transform(Transform.Translation(doorInput.Plane.YAxis * inputDTO.Thickness * 0.5));
                    line2.Transform(Transform.Translation(-doorInput.Plane.YAxis * inputDTO.Thickness * 0.5));

                    inputDTO.SillLine.Add(new LineCurve(line2.From,
                        line1.From));
                    inputDTO.SillLine.AddRange(
                        SelectSillLine(new List<Line>() { line1, line2 }, doorInput.RightWindowBottomHeight));
                }

                // The door span from -DoorWidth/2 to +DoorWidth/2 is always handled, with the
                // door's BottomHeight. Unlike the windows, it gets no closing line across the
                // thickness.
                var windowStart2 = new Point3d(doorInput.Plane.Origin);
                windowStart2.Transform(Transform.Translation(-doorInput.Plane.XAxis * doorInput.DoorWidth * 0.5));
                var windowEnd2 = new Point3d(windowStart2);
                windowEnd2.Transform(Transform.Translation(doorInput.Plane.XAxis * doorInput.DoorWidth));
                var line1_2 = new Line(windowStart2, windowEnd2);
                var line2_2 = new Line(windowStart2, windowEnd2);
                line1_2.Transform(Transform.Translation(doorInput.Plane.YAxis * inputDTO.Thickness * 0.5));
                line2_2.Transform(Transform.Translation(-doorInput.Plane.YAxis * inputDTO.Thickness * 0.5));
                inputDTO.SillLine.AddRange(
                    SelectSillLine(new List<Line>() { line1_2, line2_2 }, doorInput.BottomHeight));
            }
        }
    }
}

/*
 * Creates bay-window openings on walls, both from inputs the user places and from messages the CAD
 * side sends through the workspace. A CAD message is split into items whose bounding boxes are
 * moved into grid coordinates and snapped to a wall point, and each item then runs through Build,
 * which fills in the plane, wall, thickness and neighbouring walls before chaining contour, base
 * curve, frame, slab and sill steps. The slab step also stores a lintel line and an unclipped slab
 * outline in fields, which the lintel and accessory-slab generators read later. Failures are
 * recorded in ErrorMsg rather than thrown, and callers check it before previewing or committing.
 * _currentPoint is shared state that must hold the anchor point before Build(IShapeInput) runs for
 * a new input.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Compute.SDK;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Room;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Newtonsoft.Json;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using MenuItem = System.Windows.Controls.MenuItem;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Window
{
    public class BayWindowObject : WallOpeningBaseObject
    {
        /// <summary>
        /// Slab rectangle as produced by GenerateSlabContour; GenerateBayWindowAccessorySlab copies
        /// it and lifts the copy, so it only matches an input after GenerateSlabContour has run for
        /// that input.
        /// </summary>
        public Curve _intactSlabContour;

        /// <summary>
        /// Line across the slab at half its width, set in GenerateSlabContour;
        /// GenerateBayWindowLintels moves this curve itself, not a copy, and hands it to the lintel
        /// input.
        /// </summary>
        public Curve _lintelBaseCurve;

        public override string EnglishName { get => nameof(PeldatroObjectType.BayWindow); }

        public override IShapeInput Input { get; set; } = new BayWindowInputDTO();

        public BayWindowObject() : base()
        {
            // The subscription stays in place until CancelRegisterEvents removes it.
            Peldatro.Plugin.Graphics.Workspace.Instance.OnReceivedFromCAD += Instance_OnReceivedFromCAD;
        }

        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            // Detaches the handler added in the constructor, so this object stops reacting to CAD
            // messages.
            Peldatro.Plugin.Graphics.Workspace.Instance.OnReceivedFromCAD -= Instance_OnReceivedFromCAD;
        }

        /// <summary>
        /// Handles CAD bay-window messages on whatever thread raises the event; every item is built
        /// through this one object, overwriting Input and _currentPoint, and the accepted inputs
        /// are committed together in one batch.
        /// </summary>
        private void Instance_OnReceivedFromCAD(string obj)
        {
            // Message layout is "BAY_WIN;floor name;JSON array"; a message with fewer than three
            // fields would fail at the indexing, and a floor name not in the list is ignored.
            if (obj.StartsWith("BAY_WIN"))
            {
                var buffer = obj.Split(';');

                var typicalFloorName = buffer[1];

                var netInputJSON = buffer[2];

                // Floors are matched by name, so if two floors share a name the first in the list
                // is used.
                var typicalFloor = Navigations.Floorlist.FirstOrDefault(x => x.Name == typicalFloorName);

                if (typicalFloor == null)
                {
                    return;
                }

                var netInputs = JsonConvert.DeserializeObject<CADBayWindowInputDTO[]>(netInputJSON);

                var inputs = new List<IShapeInput>();

                // The query is deferred and re-evaluated by each Any call below, so it reflects
                // the workspace shapes at that moment; it is used to skip windows already placed
                // on this floor.
                var existingBayWindows = Peldatro.Plugin.Graphics.Workspace.Instance.Shapes
                 .OfType<BayWindowOutputDTO>()
                 .Where(x => x.TypicalFloorId == typicalFloor.Id);

                foreach (var item in netInputs)
                {
                    var boundingBox = new BoundingBox(item.MinPoint, item.MaxPoint);

                    // Polls every millisecond until the workspace has a CAD grid origin; if
                    // IsBreakRead is set meanwhile, the whole message is dropped and nothing
                    // gathered so far is committed.
                    while (!Workspace.Instance.CADGridOrigin.HasValue)
                    {
                        Thread.Sleep(1);

                        if (Workspace.Instance.IsBreakRead)
                        {
                            return;
                        }
                    }

                    // Shifts the box so the grid origin becomes the world origin, e.g. origin
                    // (1000,2000,0) moves a box corner at (1500,2500,0) to (500,500,0).
                    boundingBox.Transform(Transform.Translation(Point3d.Origin - Workspace.Instance.CADGridOrigin.Value));

                    // Lifts the box by floor elevation minus the item's minimum Z; with a grid
                    // origin at Z 0, elevation 3000 and MinPoint.Z 200 lift it by 2800, putting
                    // its bottom at the floor level.
                    boundingBox.Transform(Transform.Translation(Vector3d.ZAxis * (typicalFloor.Elevation - item.MinPoint.Z)));

                    // An origin result means no wall point was found, and the check below skips
                    // the item.
                    _currentPoint = FindClosestWallPointByBoundingBox(boundingBox, item.Width, typicalFloor.Id);

                    if (Point3d.Origin != _currentPoint)
                    {
                        // CAD items always get a sill height of 900; the other sizes come from the
                        // message.
                        BayWindowInputDTO bayWindowInput = new BayWindowInputDTO()
                        {
                            Width = item.Width,
                            Height = item.Height,
                            SlabWidth = item.SlabWidth,
                            BuildingId = Workspace.Instance.BuildingId,
                            TypicalFloorId = typicalFloor.Id,
                            TypicalFloorName = typicalFloorName,
                            BottomHeight = 900,
                        };

                        // Build() reads Input, so the new DTO is assigned first; Build fills
                        // Plane, WallId and BaseCurve on this same object.
                        Input = bayWindowInput;

                        Build();

                        // Accepts the item only when Build found a wall and produced a valid base
                        // curve; the bounds-error path returns before BaseCurve is generated.
                        if (bayWindowInput.WallId != 0 && bayWindowInput.BaseCurve != null && bayWindowInput.BaseCurve.IsValid)
                        {
                            // Duplicates are judged by plane origins within 1 unit, first against
                            // items already taken from this message, then against bay windows
                            // already on this floor.
                            if (!inputs.Any(i => ((WallOpeningBaseInputDTO)i).Plane.Origin.EpsilonEquals(bayWindowInput.Plane.Origin, 1)))
                            {
                                if (!existingBayWindows.Any(x => x.Plane.Origin.EpsilonEquals(bayWindowInput.Plane.Origin, 1)))
                                {
                                    inputs.Add(Input);
                                }
                            }
                        }
                    }
                }

                // The commit runs on the WPF dispatcher even when no item was accepted; the task
                // CommitInputAsync returns is not awaited here.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    Peldatro.Plugin.Graphics.Workspace.Instance.CommitInputAsync(inputs.ToArray(), "add","input");
                });
            }
        }

        /// <summary>
        /// Rebuilds the current Input from scratch, clearing earlier graphics, and draws dimensions
        /// and the preview only when building left no error and IsPlacementValid passes.
        /// </summary>
        public override void Build()
        {
            ErrorMsg = null;

            Clear();

            if (Input is BayWindowInputDTO bayWindowInputDTO)
            {
                // The null-conditional allows a DTO whose FrameShape list was never created.
                bayWindowInputDTO.FrameShape?.Clear();

                Build(bayWindowInputDTO);

                if (string.IsNullOrWhiteSpace(ErrorMsg))
                {
                    if (IsPlacementValid())
                    {
                        DrawDimensionLines();

                        BindPreview(bayWindowInputDTO);
                    }
                }
            }
        }

        /// <summary>
        /// Builds every input in turn; the first input's error, if any, decides that the whole
        /// set is logged instead of committed.
        /// </summary>
        public override void UpdateInputs(params KeyValuePair<IShapeInput, (string, object)>[] shapeInputs)
        {
            string firstError = null;

            // Build resets ErrorMsg on each call, so the first non-null message is kept; with
            // three inputs where the second and third fail, the second's message is the one
            // logged.
            shapeInputs.ForEach(s => { Build(s.Key); firstError = firstError ?? ErrorMsg; });

            // Input is left as the last key built, since Build(IShapeInput) assigns it.
            ErrorMsg = firstError;

            if (ErrorMsg != null)
            {
                Serilog.Log.Error(ErrorMsg);
            }
            else
            {
                // Reached only when every input built without error; otherwise nothing is
                // committed.
                Peldatro.Plugin.Graphics.Workspace.Instance.CommitInputAsync(shapeInputs.Select(x => x.Key).ToArray(), "add","input");
            }
        }

        public override void Build(IShapeInput input)
        {
            ErrorMsg = null;

            Input = input;

            if (input is BayWindowInputDTO bayWindowInputDTO1)
            {
                // A saved input (non-zero Id) has its anchor point recomputed from itself; a new
                // input relies on _currentPoint already being set by the caller.
                if (input.Id != 0)
                {
                    UpdateCurrentPoint(bayWindowInputDTO1);
                }

                var wallOutput = FindWall(_currentPoint);

                if (wallOutput != null)
                {
                    bayWindowInputDTO1.Plane = GetPlane(wallOutput);

                    // Wall length is the straight distance between the base curve's ends, rounded
                    // to a whole number.
                    bayWindowInputDTO1.WallLength = (int)Math.Round(wallOutput.BaseCurve.PointAtStart.DistanceTo(wallOutput.BaseCurve.PointAtEnd)
                                                                    , 0);

                    // Fails before WallId, Thickness or any curve is written, so those keep their
                    // earlier values.
                    if (bayWindowInputDTO1.WallLength < bayWindowInputDTO1.Width)
                    {
                        ErrorMsg = $"请注意，{bayWindowInputDTO1?.Name}超出墙体边界";
                    }
                    else
                    {
                        // Thickness is the sum of the wall's widths on both sides of its base
                        // curve.
                        bayWindowInputDTO1.Thickness = wallOutput.LeftWidth + wallOutput.RightWidth;

                        bayWindowInputDTO1.WallId = wallOutput.Id;

                        _width = bayWindowInputDTO1.Width;

                        var origin = bayWindowInputDTO1.Plane.Origin;

                        var start = wallOutput.BaseCurve.PointAtStart;

                        var end = wallOutput.BaseCurve.PointAtEnd;

                        // IsParallelTo gives -1 for opposite directions; if the wall start lies on
                        // the plane's positive X side of the origin, the ends are swapped so start
                        // is on the negative X (left) side and end on the positive X side.
                        if ((origin - wallOutput.BaseCurve.PointAtStart).IsParallelTo(bayWindowInputDTO1.Plane.XAxis, Peldatro.Geometry.PeldatroGeometryDoc.AngleTolerance) == -1)
                        {
                            start = wallOutput.BaseCurve.PointAtEnd;

                            end = wallOutput.BaseCurve.PointAtStart;
                        }

                        var left = start;

                        var right = end;

                        // Probes beyond each wall end, shifted along plane Y by 1.1 times the
                        // thickness (220 for a 200 wall), for a wall within 200 that could border
                        // the window.
                        left.Transform(Transform.Translation(bayWindowInputDTO1.Plane.YAxis * bayWindowInputDTO1.Thickness * 1.1));

                        right.Transform(Transform.Translation(bayWindowInputDTO1.Plane.YAxis * bayWindowInputDTO1.Thickness * 1.1));

                        bayWindowInputDTO1.LeftWall = SketchPlugin.FindWall(left, 200)?.GetShapeInput() as WallBaseInputDto;

                        bayWindowInputDTO1.RightWall = SketchPlugin.FindWall(right, 200)?.GetShapeInput() as WallBaseInputDto;

                        // Each neighbour contributes the width of its side facing the opening, or
                        // 0 when there is none.
                        var leftWallWidth = bayWindowInputDTO1.LeftWall == null ? 0 : bayWindowInputDTO1.LeftWall.RightWidth;

                        var rightWallWidth = bayWindowInputDTO1.RightWall == null ? 0 : bayWindowInputDTO1.RightWall.LeftWidth;

                        var distanceToLeft = (int)Math.Round(origin.DistanceTo(start), 0);

                        var distanceToRight = (int)Math.Round(origin.DistanceTo(end), 0);

                        // Cases with Width 1800 and a 100-wide left side: snug against the left
                        // wall means distanceToLeft is exactly 1000, and if the right side also
                        // has room for 900 + EndsExtension + its wall width, the right neighbour
                        // is dropped; the next branch mirrors this, both snug keeps both, and
                        // otherwise both ends need room for the extension.
                        if (bayWindowInputDTO1.LeftWall != null
                            && distanceToLeft == bayWindowInputDTO1.Width / 2 + leftWallWidth
                            && distanceToRight >= bayWindowInputDTO1.Width / 2 + bayWindowInputDTO1.EndsExtension + rightWallWidth)
                        {
                            bayWindowInputDTO1.RightWall = null;
                        }
                        else if (bayWindowInputDTO1.RightWall != null
                            && distanceToRight == bayWindowInputDTO1.Width / 2 + rightWallWidth
                            && distanceToLeft >= bayWindowInputDTO1.Width / 2 + bayWindowInputDTO1.EndsExtension + leftWallWidth)
                        {
                            bayWindowInputDTO1.LeftWall = null;
                        }
                        else if (bayWindowInputDTO1.LeftWall != null
                            && distanceToLeft == bayWindowInputDTO1.Width / 2 + leftWallWidth
                            && bayWindowInputDTO1.RightWall != null
                            && distanceToRight== bayWindowInputDTO1.Width / 2 + rightWallWidth)
                        {
                        }
                        else
                        {
                            // Neither end is snug, so both neighbours are dropped and the slab
                            // extends past both window edges.
                            if (distanceToLeft >= bayWindowInputDTO1.Width / 2 + bayWindowInputDTO1.EndsExtension + leftWallWidth
                                && distanceToRight >= bayWindowInputDTO1.Width / 2 + bayWindowInputDTO1.EndsExtension + rightWallWidth)
                            {
                                bayWindowInputDTO1.LeftWall = null;

                                bayWindowInputDTO1.RightWall = null;
                            }
                            else
                            {
                                ErrorMsg = $"请注意，{bayWindowInputDTO1?.Name}超出墙体边界";
                                // Returns before any geometry is made, so Contour, BaseCurve and
                                // slab keep whatever they held before.
                                return;
                            }
                        }

                        if (string.IsNullOrWhiteSpace(ErrorMsg))
                        {
                            // Order matters: the base curve reads vertices of Contour, the frame
                            // offsets the base curve, and the slab uses the neighbour walls
                            // decided above.
                            GenerateContour(bayWindowInputDTO1);

                            GenerateBaseCurve(bayWindowInputDTO1);

                            GenerateFrameShapes(bayWindowInputDTO1);

                            GenerateSlabContour(bayWindowInputDTO1);

                            ClearSillLines(bayWindowInputDTO1);
                        }
                    }
                }
                else
                {
                    // No wall was found at _currentPoint.
                    ErrorMsg = $"请注意，{bayWindowInputDTO1?.Name}必须位于墙体上";
                }
            }
        }

        /// <summary>
        /// Adds the base curve, contour, frame offsets and slab outline to the preview, in that
        /// order.
        /// </summary>
        private void BindPreview(BayWindowInputDTO inputDTO)
        {
            // 绑定BIM内存生成园到预览画面
            _previewGeometries.Add(inputDTO.BaseCurve);

            _previewGeometries.Add(inputDTO.Contour);

            if (inputDTO.FrameShape.Count > 0)
            {
                _previewGeometries.AddRange(inputDTO.FrameShape);
            }

            _previewGeometries.Add(inputDTO.SlabContour);
        }

        /// <summary>
        /// Expects Contour to be a polyline with at least five vertices and uses vertices 1 and 4
        /// as the left and right corners of the opening.
        /// </summary>
        protected override void GenerateBaseCurve(WallOpeningBaseInputDTO inputDTO)
        {
            var bayWindowInputDTO = inputDTO as BayWindowInputDTO;

            // Half of this, 20, pushes free ends outward along X; the outer points move along Y by
            // SlabWidth - EndsExtension + 20, e.g. 600 - 200 + 20 = 420.
            int outerOffset = 40;

            PolylineCurve polylineCurve = inputDTO.Contour as PolylineCurve;

            var points = new List<Point3d>();

            Point3d leftPoint = new Point3d(polylineCurve.Point(1));

            Point3d rightPoint = new Point3d(polylineCurve.Point(4));

            Point3d originLeftPoint = new Point3d(leftPoint);

            Point3d originRightPoint = new Point3d(rightPoint);

            // Without a left neighbour the curve starts with an end leg at the left corner; with
            // one, it starts at the outer point, so the result is a U, an L or a single line.
            if (bayWindowInputDTO.LeftWall == null)
            {
                leftPoint.Transform(Transform.Translation(-inputDTO.Plane.XAxis * outerOffset / 2));

                points.Add(leftPoint);

                originLeftPoint.Transform(Transform.Translation(-inputDTO.Plane.XAxis * outerOffset / 2));

                originLeftPoint.Transform(Transform.Translation(inputDTO.Plane.YAxis
                                                                * (bayWindowInputDTO.SlabWidth - bayWindowInputDTO.EndsExtension + outerOffset / 2)));

                points.Add(originLeftPoint);
            }
            else
            {
                originLeftPoint.Transform(Transform.Translation(inputDTO.Plane.YAxis
                                                                * (bayWindowInputDTO.SlabWidth - bayWindowInputDTO.EndsExtension + outerOffset / 2)));

                points.Add(originLeftPoint);
            }

            // Mirrors the left side, appending the outer point before the right end leg so the
            // points stay in order from left to right.
            if (bayWindowInputDTO.RightWall == null)
            {
                rightPoint.Transform(Transform.Translation(inputDTO.Plane.XAxis * outerOffset / 2));

                originRightPoint.Transform(Transform.Translation(inputDTO.Plane.XAxis * outerOffset / 2));

                originRightPoint.Transform(Transform.Translation(inputDTO.Plane.YAxis
                                                                 * (bayWindowInputDTO.SlabWidth - bayWindowInputDTO.EndsExtension + outerOffset / 2)));

                points.Add(originRightPoint);

                points.Add(rightPoint);
            }
            else
            {
                originRightPoint.Transform(Transform.Translation(inputDTO.Plane.YAxis
                                                                 * (bayWindowInputDTO.SlabWidth - bayWindowInputDTO.EndsExtension + outerOffset / 2)));

                points.Add(originRightPoint);
            }

            bayWindowInputDTO.BaseCurve = new PolylineCurve(points);
        }

        protected override void GenerateFrameShapes(WallOpeningBaseInputDTO inputDTO)
        {
            var bayWindowInputDTO = inputDTO as BayWindowInputDTO;

            bayWindowInputDTO.FrameShape.Clear();

            // The frame is the base curve offset FrameWidth/2 to each side within tolerance 1,
            // with sharp corners; both results are added to FrameShape.
            bayWindowInputDTO.FrameShape.AddRange(bayWindowInputDTO.BaseCurve.Offset(inputDTO.Plane, bayWindowInputDTO.FrameWidth / 2, 1, CurveOffsetCornerStyle.Sharp));

            bayWindowInputDTO.FrameShape.AddRange(bayWindowInputDTO.BaseCurve.Offset(inputDTO.Plane, -bayWindowInputDTO.FrameWidth / 2, 1, CurveOffsetCornerStyle.Sharp));
        }

        protected override void GenerateSlabContour(WallOpeningBaseInputDTO inputDTO)
        {
            var bayWindowInputDTO = inputDTO as BayWindowInputDTO;

            // Each end reaches EndsExtension past half the width, e.g. 200 + 900 = 1100 for Width
            // 1800.
            int extensionLeft = bayWindowInputDTO.EndsExtension + bayWindowInputDTO.Width / 2;

            int extensionRight = bayWindowInputDTO.EndsExtension + bayWindowInputDTO.Width / 2;

            // A neighbour thicker than 100 cuts that side back to the window edge (900 in the
            // example); a neighbour of 100 or less still gets the extension.
            if (bayWindowInputDTO.LeftWall != null && bayWindowInputDTO.LeftWall.LeftWidth + bayWindowInputDTO.LeftWall.RightWidth > 100)
            {
                extensionLeft = bayWindowInputDTO.Width / 2;
            }

            if (bayWindowInputDTO.RightWall != null && bayWindowInputDTO.RightWall.LeftWidth + bayWindowInputDTO.RightWall.RightWidth > 100)
            {
                extensionRight = bayWindowInputDTO.Width / 2;
            }

            // The rectangle spans -extensionLeft to extensionRight along the wall and starts at
            // the wall face (half the thickness) and runs SlabWidth outward.
            Polyline polyline = new Rectangle3d(inputDTO.Plane,
                                                new Interval(-extensionLeft, extensionRight),
                                                new Interval(inputDTO.Thickness / 2, bayWindowInputDTO.SlabWidth + inputDTO.Thickness / 2))
                                                .ToPolyline();

            // The lintel line spans the same X range as the slab, at half the slab width along
            // plane Y from the origin.
            var start = new Point3d(inputDTO.Plane.Origin);
            start.Transform(Transform.Translation(inputDTO.Plane.XAxis * -extensionLeft + inputDTO.Plane.YAxis * bayWindowInputDTO.SlabWidth * 0.5));

            var end = new Point3d(inputDTO.Plane.Origin);
            end.Transform(Transform.Translation(inputDTO.Plane.XAxis * extensionRight + inputDTO.Plane.YAxis * bayWindowInputDTO.SlabWidth * 0.5));

            _lintelBaseCurve = new LineCurve(start, end);

            // Two separate curves are built so SlabContour can change without altering the copy
            // kept for the accessory slab.
            _intactSlabContour = polyline.ToPolylineCurve();

            bayWindowInputDTO.SlabContour = polyline.ToPolylineCurve();
        }

        /// <summary>
        /// 生成或更新过梁
        /// </summary>
        /// <param name="inputDTO"></param>
        private void GenerateBayWindowLintels(WallOpeningBaseInputDTO inputDTO)
        {
            // Reuses the saved lintel found by LintelId when the window has an Id and the lintel
            // exists, otherwise starts a new input.
            var bayWindowInputDTO = inputDTO as BayWindowInputDTO;

            if (bayWindowInputDTO != null)
            {
                var lintelInputDTO = new LintelInputDTO();

                if (bayWindowInputDTO.Id != 0)
                {
                    var lintelOutput = Peldatro.Plugin.Graphics.Workspace.Instance.Shapes
                                                              .OfType<LintelOutputDTO>()
                                                              .Where(x => x.Id == bayWindowInputDTO.LintelId).FirstOrDefault();

                    if (lintelOutput != null)
                    {
                        lintelInputDTO = lintelOutput.GetShapeInput() as LintelInputDTO;
                    }
                }

                // The floor comes from the workspace's current typical floor, not from the window
                // input.
                lintelInputDTO.TypicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id;

                lintelInputDTO.TypicalFloorName = Workspace.Instance.CurrentTypicalFloor.Name;

                lintelInputDTO.BuildingId = Workspace.Instance.BuildingId;

                lintelInputDTO.PolygonSectionName = "自定义多边形截面";

                lintelInputDTO.Type = SectionType.Polygon;

                lintelInputDTO.SectionTypeStr = SectionType.Polygon.ToName();

                // Lifts the line to the sill height measured from _currentPoint: BottomHeight 900
                // with the plane origin at _currentPoint's height lifts it 900.
                _lintelBaseCurve.Translate(Vector3d.ZAxis
                                           * (bayWindowInputDTO.BottomHeight - (bayWindowInputDTO.Plane.Origin.Z - _currentPoint.Z)));

                lintelInputDTO.BaseCurve = _lintelBaseCurve;

                // The section is drawn in world XY with X across the wall and Y vertical; with
                // Thickness 200, SlabWidth 600 and BottomHeight 900 the points are (0,0), (400,0),
                // (400,-100), (-200,-100), (-200,-900), (-400,-900), (-400,0), then back to the
                // start.
                var p1 = new Point3d(Plane.WorldXY.Origin);

                var p2 = new Point3d(p1);

                p2.Transform(Transform.Translation(Vector3d.XAxis * (bayWindowInputDTO.Thickness + bayWindowInputDTO.SlabWidth) * 0.5));

                var p3 = new Point3d(p2);

                p3.Transform(Transform.Translation(Vector3d.YAxis * -100));

                var p4 = new Point3d(p3);

                p4.Transform(Transform.Translation(-Vector3d.XAxis * bayWindowInputDTO.SlabWidth));

                var p5 = new Point3d(p4);

                p5.Transform(Transform.Translation(-Vector3d.YAxis * (bayWindowInputDTO.BottomHeight - 100)));

                var p6 = new Point3d(p5);

                p6.Transform(Transform.Translation(-Vector3d.XAxis * bayWindowInputDTO.Thickness));

                var p7 = new Point3d(p6);

                p7.Transform(Transform.Translation(Vector3d.YAxis * bayWindowInputDTO.BottomHeight));
        
                Polyline polyline = new Polyline(new List<Point3d>()
                { 
                    p1,
                    p2,
                    p3,
                    p4,
                    p5,
                    p6,
                    p7,
                    p1
                });
  
                // p7, p1 and p2 all lie on Y 0, so merging collinear segments turns them into one
                // top edge of the closed outline.
                polyline.MergeColinearSegments(0.01, true);

                Curve profile = polyline.ToPolylineCurve();

                lintelInputDTO.RodSection = new PolygonSectionDTO
                {
                    BuildingId = Workspace.Instance.BuildingId,
                    Profile = profile,
                };

                bayWindowInputDTO.LintelDTO = lintelInputDTO;
            }
        }

        /// <summary>
        /// 生成或更新飘窗板
        /// </summary>
        /// <param name="inputDTO"></param>
        private void GenerateBayWindowAccessorySlab(WallOpeningBaseInputDTO inputDTO)
        {
            // Builds the accessory slab input the same way as the lintel, reusing the saved slab
            // found by AccessorySlabId when there is one.
            var bayWindowInputDTO = inputDTO as BayWindowInputDTO;

            if (bayWindowInputDTO != null)
            {
                AccessorySlabInputDTO accessorySlabInputDTO = new AccessorySlabInputDTO();

                if (bayWindowInputDTO.Id != 0)
                {
                    var accessorySlabOutput = Peldatro.Plugin.Graphics.Workspace.Instance.Shapes.OfType<AccessorySlabOutputDTO>().Where(x => x.Id == bayWindowInputDTO.AccessorySlabId).FirstOrDefault();

                    if (accessorySlabOutput != null)
                    {
                        accessorySlabInputDTO = accessorySlabOutput.GetShapeInput() as AccessorySlabInputDTO;
                    }
                }

                accessorySlabInputDTO.TypicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id;

                accessorySlabInputDTO.TypicalFloorName = Workspace.Instance.CurrentTypicalFloor.Name;

                accessorySlabInputDTO.BuildingId = Workspace.Instance.BuildingId;

                // The slab is 100 high and its bottom is sill plus window height plus that 100,
                // e.g. 900 + 1500 + 100 = 2500; DisplayHeight takes the same value.
                accessorySlabInputDTO.Height = 100;

                accessorySlabInputDTO.BottomHeight = bayWindowInputDTO.BottomHeight + bayWindowInputDTO.Height + accessorySlabInputDTO.Height;

                accessorySlabInputDTO.DisplayHeight = bayWindowInputDTO.BottomHeight + bayWindowInputDTO.Height + accessorySlabInputDTO.Height;

                var curve = _intactSlabContour.DuplicateCurve();

                // Lifts a copy of the intact slab outline by the same relative sill lift as the
                // lintel plus window and slab heights, 2500 in the example when the plane origin
                // is at _currentPoint's height.
                curve.Translate(Vector3d.ZAxis
                               * (bayWindowInputDTO.BottomHeight - (bayWindowInputDTO.Plane.Origin.Z - _currentPoint.Z)
                               + bayWindowInputDTO.Height + accessorySlabInputDTO.Height));

                accessorySlabInputDTO.Contour = curve;

                bayWindowInputDTO.AccessorySlabDTO = accessorySlabInputDTO;
            }
        }
    }
}

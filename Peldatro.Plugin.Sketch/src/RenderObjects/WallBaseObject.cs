/*
 * Builds, grips and moves one straight wall in a sketch workspace hosted in Rhino. A wall's base
 * line comes from two picked points or grip drags and is offset in world XY into left and right
 * borders. While exactly one wall input is selected, two locked text labels sit beside its borders
 * on a layer shown only in the sketch view. The workspace select, deselect and delete handlers
 * share the label list, and each one removes all labels before anything else happens. Moving takes
 * two point picks: the first fixes a move line, the second previews and then commits redo and undo
 * inputs for this wall and the walls joined at its ends. The event subscriptions made in the
 * constructor stay in place until CancelRegisterEvents removes them.
 */
using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.Graphics.Interfaces;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Peldatro.Plugin.Sketch.RenderObjects
{
    /// <summary>
    /// 墙体实体
    /// </summary>
    public abstract class WallBaseObject : ExtrudableSketchBaseObject, IGrip
    {
        /// <summary>
        /// Holds the label objects this instance added to the document. Every handler deletes them
        /// and empties the list, so labels from an earlier selection never pile up.
        /// </summary>
        private List<RhinoObject> _rhinoObjects = new List<RhinoObject>();
        /// <summary>
        /// The handlers are attached to the shared Workspace.Instance. It keeps a reference to this
        /// object until CancelRegisterEvents detaches them.
        /// </summary>
        public WallBaseObject()
        {
            Workspace.Instance.ShapeSelect += Instance_ShapeSelect;
            Workspace.Instance.ShapeDeSelect += Instance_ShapeDeSelect;
            Workspace.Instance.OnDelete += Instance_OnDelete;
            Workspace.Instance.OnDeletingShapes += Instance_OnDeletingShapes;
        }

        /// <summary>
        /// Removes the labels before shapes are deleted. The labels are locked when they are added,
        /// so they are unlocked first and then deleted by id.
        /// </summary>
        private void Instance_OnDeletingShapes(IShapeInput[] obj)
        {
            if (_rhinoObjects.Any())
            {
                _rhinoObjects.Where(x => x.IsLocked).Select(x => x.Id).ForEach(x => Workspace.Instance.RhinoDoc.Objects.Unlock(x, true));
                Workspace.Instance.RhinoDoc.Objects.Delete(_rhinoObjects.Select(x => x.Id).ToArray(), true);
                // Redraws the sketch view so the removed labels vanish right away instead of on
                // the next redraw.
                Workspace.Instance.SketchView.Redraw();
                _rhinoObjects.Clear();
            }
        }

        /// <summary>
        /// Does the same label cleanup as the other handlers, here after a shape output is deleted.
        /// </summary>
        private void Instance_OnDelete(IShapeOutput obj)
        {
            if (_rhinoObjects.Any())
            {
                _rhinoObjects.Where(x => x.IsLocked).Select(x => x.Id).ForEach(x => Workspace.Instance.RhinoDoc.Objects.Unlock(x, true));
                Workspace.Instance.RhinoDoc.Objects.Delete(_rhinoObjects.Select(x => x.Id).ToArray(), true);
                Workspace.Instance.SketchView.Redraw();
                _rhinoObjects.Clear();
            }
        }

        /// <summary>
        /// Clears the labels when arg2 is true or when exactly one wall output is deselected. For
        /// example, if two walls are deselected and arg2 is false, the labels stay.
        /// </summary>
        private void Instance_ShapeDeSelect(IShapeOutput[] arg1, bool arg2)
        {
            if (arg2 || (arg1.Length == 1 && arg1.First() is WallBaseOutputDto))
            {
                if (_rhinoObjects.Any())
                {
                    _rhinoObjects.Where(x => x.IsLocked).Select(x => x.Id).ForEach(x => Workspace.Instance.RhinoDoc.Objects.Unlock(x, true));
                    Workspace.Instance.RhinoDoc.Objects.Delete(_rhinoObjects.Select(x => x.Id).ToArray(), true);
                    Workspace.Instance.SketchView.Redraw();
                    _rhinoObjects.Clear();
                }
            }
        }

        /// <summary>
        /// Acts only when exactly one input is selected and that input is a wall. Any older labels
        /// are removed first, so at most one pair exists at a time.
        /// </summary>
        private void Instance_ShapeSelect(IShapeInput[] obj)
        {
            if (obj.Length == 1)
            {
                if (obj.First() is WallBaseInputDto input)
                {
                    if (_rhinoObjects.Any())
                    {
                        _rhinoObjects.Where(x => x.IsLocked).Select(x => x.Id).ForEach(x => Workspace.Instance.RhinoDoc.Objects.Unlock(x, true));
                        Workspace.Instance.RhinoDoc.Objects.Delete(_rhinoObjects.Select(x => x.Id).ToArray(), true);
                        Workspace.Instance.SketchView.Redraw();
                        _rhinoObjects.Clear();
                    }
                    // The label layer is found by name and is created in black on first use. Later
                    // selections reuse the same layer.
                    string layerName = "wallleftandright";
                    Layer layer = Workspace.Instance.RhinoDoc.Layers.FirstOrDefault(x => x.Name == layerName);
                    if (layer == null)
                    {
                        layer = new Layer()
                        {
                            Name = "wallleftandright",
                            Color = Color.Black,
                            PlotColor = Color.Black
                        };
                        // Layers.Add returns an index, and the layer is read back from the table
                        // by that index. This way layer.Index and the per-viewport settings apply
                        // to the layer stored in the document, not the detached object.
                        int layerIndex = Workspace.Instance.RhinoDoc.Layers.Add(layer);
                        layer = Workspace.Instance.RhinoDoc.Layers[layerIndex];
                        // Shows the layer only in the sketch view's active viewport and hides it
                        // in every other view. The else branch repeats this so views opened after
                        // the layer was created get the same setting.
                        Workspace.Instance.RhinoDoc.Views.ForEach(x =>
                        {
                            if (x.ActiveViewportID != Workspace.Instance.SketchView.ActiveViewportID)
                            {
                                layer.SetPerViewportVisible(x.ActiveViewportID, false);
                            }
                            else
                            {
                                layer.SetPerViewportVisible(x.ActiveViewportID, true);
                            }

                        });

                    }
                    else
                    {
                        Workspace.Instance.RhinoDoc.Views.ForEach(x =>
                        {
                            if (x.ActiveViewportID != Workspace.Instance.SketchView.ActiveViewportID)
                            {
                                layer.SetPerViewportVisible(x.ActiveViewportID, false);
                            }
                            else
                            {
                                layer.SetPerViewportVisible(x.ActiveViewportID, true);
                            }

                        });
                    }
                    // Turns the start tangent 90 degrees about Z to get a normal. For a wall along
                    // +X the normal is +Y, so the left label goes 200 units along +Y from the left
                    // border midpoint and the right label 200 units along -Y from the right border
                    // midpoint.
                    Rhino.Geometry.Vector3d direction = input.BaseCurve.TangentAtStart;
                    direction.Rotate(Math.PI * 0.5, Rhino.Geometry.Vector3d.ZAxis);
                    direction.Unitize();
                    Rhino.Geometry.Point3d leftPoint = input.LeftBorder.MidPoint();
                    Rhino.Geometry.Point3d rightPoint = input.RightBorder.MidPoint();
                    leftPoint = leftPoint + direction * 200;
                    rightPoint = rightPoint - direction * 200;
                    // Both text planes use the world X and Y axes, so the labels read the same way
                    // whatever the wall's angle.
                    PeldatroText leftText = "左".CreatePeldatroText(new Rhino.Geometry.Plane(leftPoint, Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Vector3d.YAxis));
                    PeldatroText rightText = "右".CreatePeldatroText(new Rhino.Geometry.Plane(rightPoint, Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Vector3d.YAxis));
                    // Both labels go on the label layer and take their colour from it, so they
                    // draw in the layer's colour.
                    ObjectAttributes att = new ObjectAttributes()
                    {
                        LayerIndex = layer.Index,
                        ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromLayer,
                    };
                    var leftId = Workspace.Instance.RhinoDoc.Objects.Add(leftText.GetTextEntity(), att);
                    var rightId = Workspace.Instance.RhinoDoc.Objects.Add(rightText.GetTextEntity(), att);
                    // Locks both labels, then resolves their ids to RhinoObjects. The list needs
                    // each object's Id and IsLocked later, when it deletes them.
                    Workspace.Instance.RhinoDoc.Objects.Lock(leftId, true);
                    Workspace.Instance.RhinoDoc.Objects.Lock(rightId, true);
                    _rhinoObjects.Add(Workspace.Instance.RhinoDoc.Objects.FindId(leftId));
                    _rhinoObjects.Add(Workspace.Instance.RhinoDoc.Objects.FindId(rightId));
                }
            }
        }



        /// <summary>
        /// Detaches the four workspace handlers added in the constructor, after the base class does
        /// its own cleanup.
        /// </summary>
        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            Workspace.Instance.ShapeSelect -= Instance_ShapeSelect;
            Workspace.Instance.ShapeDeSelect -= Instance_ShapeDeSelect;
            Workspace.Instance.OnDelete -= Instance_OnDelete;
            Workspace.Instance.OnDeletingShapes -= Instance_OnDeletingShapes;

        }

        #region Properties

        protected override bool _needGetPoint { get => true; }
        /// <summary>
        /// _startPoint and _endPoint are the ends of the wall being drawn or gripped. Build does
        /// nothing until _isStartSet is true.
        /// </summary>
        protected Point3d _startPoint;
        protected Point3d _endPoint;
        protected bool _isStartSet;

        /// <summary>
        /// These are the base curve ends captured when the grip map is built. Dragging one end
        /// holds the other end at its captured value.
        /// </summary>
        private Point3d _gripStartPoint;
        private Point3d _gripEndPoint;
        protected bool _isGrip;

        #endregion

        #region Grip
        /// <summary>
        /// Grips sit on the base curve. This cast assumes Input is a wall input.
        /// </summary>
        public GeometryBase GripGeometry => (Input as WallBaseInputDto).BaseCurve;
        public List<GeometryBase> PreviewGeometries => _previewGeometries;


        private Dictionary<Point3d, Action<Point3d, Point3d>> _gripHandlerMap;
        /// <summary>
        /// Built lazily on first read and keyed by the base curve ends at that moment. Setting the
        /// property to null makes the next read rebuild it from the current curve.
        /// </summary>
        public Dictionary<Point3d, Action<Point3d, Point3d>> GripHandlerMap
        {
            get
            {
                if (_gripHandlerMap == null)
                {
                    _gripHandlerMap = GetGripHandlerMap();
                }
                return _gripHandlerMap;
            }
            set
            {
                _gripHandlerMap = value;
            }
        }
        /// <summary>
        /// Adds the move entry only when CanMove is true. Reading CanMove also caches
        /// _wallBaseOutput and _moveVector, which BeginMove needs.
        /// </summary>
        protected override void SetMenuHandlerMap()
        {
            base.SetMenuHandlerMap();
            if (CanMove)
            {
                _menuHandlerMap.Add(new MenuView()
                {
                    EnglishName = "move",
                    DisplayName = "移动"
                }, BeginMove);
            }
        }

        /// <summary>
        /// 开始移动
        /// </summary>
        public void BeginMove()
        {
            // _adjacents is set from _wallBaseOutput, which is filled in by the CanMove getter.
            // CanMove must therefore be read before this method runs.
            StopAnnotator();
            _adjacents = GetAdjacentWallBases(_wallBaseOutput);
            // First pick sets the move origin. Cancelling disposes the getter and returns with
            // nothing changed.
            BaseGetPoint getPoint = new BaseGetPoint();
            getPoint.SetCommandPrompt("设置移动的起点");
            getPoint.Get();
            if (getPoint.CommandResult() == Result.Cancel)
            {
                getPoint.Dispose();
                return;
            }

            _startPoint = getPoint.Point();
            // CreateMoveLine reads _startPoint, so it has to run after the point is assigned.
            CreateMoveLine();
            getPoint.Dispose();

            getPoint = new BaseGetPoint();
            // Second pick: each frame of dynamic drawing previews this wall and its neighbours at
            // the projected position. Cancelling commits nothing.
            getPoint.OnGetPointDynamicDraw += GetPoint_DynamicDraw;
            getPoint.SetBasePoint(_startPoint, true);
            getPoint.DrawLineFromPoint(_startPoint, true);
            getPoint.SetCommandPrompt("输入移动长度");
            getPoint.Get();
            if (getPoint.CommandResult() == Result.Cancel)
            {
                getPoint.Dispose();
                return;
            }
            Point3d endPoint = getPoint.Point();
            // The picked point is projected onto the move line, so the wall only moves along
            // _moveVector.
            Transform transform = GetTransform(endPoint);
            MoveOver(transform);
        }

        /// <summary>
        /// Draws a length tip only while _getPointDrawEventArgs is set; otherwise it just returns
        /// currentPoint after Round. When closestFiftyPoint is true, the end comes from
        /// ClosestFiftyPoint on a 100000-long line from startPoint toward the cursor. Example
        /// without snapping: start (0,0), cursor (1000,0) gives center (500,250) and text "1000",
        /// with arrows from (250,250) to (0,250) and from (750,250) to (1000,250).
        /// </summary>
        protected Point3d WallLengthTip(Point3d startPoint, Point3d currentPoint, bool closestFiftyPoint = true)
        {
            if (_getPointDrawEventArgs != null)
            {
                // Moves the cursor to the start's Z so the length is measured in plan. Points
                // within 1 unit of the start return early, before any direction is computed from a
                // near-zero vector.
                currentPoint.Z = startPoint.Z;
                if (currentPoint.EpsilonEquals(startPoint, 1))
                {
                    return currentPoint.Round();
                }
                Line line;
                if (closestFiftyPoint)
                {
                    Vector3d dirstion = (currentPoint - startPoint);
                    dirstion.Unitize();
                    Point3d fiftyPoint = new LineCurve(startPoint, startPoint + dirstion * 100000).ClosestFiftyPoint(currentPoint);
                    line = new Line(startPoint, fiftyPoint);
                }
                else
                {
                    line = new Line(startPoint, currentPoint);
                }


                var centerPoint = (startPoint + line.To) / 2;
                var direction = line.UnitTangent;
                direction.Unitize();
                var normDirection = direction;
                normDirection.Rotate(Math.PI * 0.5, Vector3d.ZAxis);
                // The text and arrows are shifted 250 units to the left of the travel direction,
                // which is the +90 degree turn about Z.
                centerPoint += normDirection * 250;

                var drawingPlane = new Rhino.Geometry.Plane(centerPoint, Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Vector3d.YAxis);
                _getPointDrawEventArgs.Display.Draw3dText(Math.Round(line.Length).ToString(), Color.White, drawingPlane, 150.0, null, false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);

                Point3d startPointArrow = line.From + normDirection * 250;
                Point3d endPointArrow = line.To + normDirection * 250;
                Point3d leftArrowFromPoint = centerPoint - direction * 250;
                Point3d rightArrowToPoint = centerPoint + direction * 250;
                Line leftLineArrow = new Line(leftArrowFromPoint, startPointArrow);
                Line rightLineArrow = new Line(rightArrowToPoint, endPointArrow);

                _getPointDrawEventArgs.Display.DrawArrow(leftLineArrow, Color.White);
                _getPointDrawEventArgs.Display.DrawArrow(rightLineArrow, Color.White);
                return line.To.Round();
            }
            else
            {
                return currentPoint.Round();
            }
        }

        /// <summary>
        /// 移动完成
        /// </summary>
        /// <param name="transform"></param>
        private void MoveOver(Transform transform)
        {
            // Each changed wall is added to both lists with its new geometry. The undo list gets a
            // clone that keeps the existing Id; the redo list gets the same input with Id reset to
            // 0.
            List<IShapeInput> undoShapes = new List<IShapeInput>();
            List<IShapeInput> redoShapes = new List<IShapeInput>();

            #region Self
            WallBaseInputDto self = Input.DeepClone() as WallBaseInputDto;
            self.BaseCurve.Transform(transform);

            undoShapes.Add(self.DeepClone());
            self.Id = 0;
            redoShapes.Add(self);
            #endregion

            #region Adjacent

            // The moved base line is treated as a straight line between its end points. It is used
            // to re-end every neighbour.
            Line currentBaseLine = new Line(self.BaseCurve.PointAtStart, self.BaseCurve.PointAtEnd);
            foreach (var item in _adjacents)
            {
                // Each neighbour's input is rebuilt from its output, and only its base curve is
                // replaced. Its widths and other values come from the clone.
                self = item.wallBaseOutput.GetShapeInput().DeepClone() as WallBaseInputDto;
                self.BaseCurve = GetNewBaseCurve(item.wallBaseOutput, item.point, currentBaseLine);

                undoShapes.Add(self.DeepClone());
                self.Id = 0;
                redoShapes.Add(self);

            }
            #endregion

            // Both arrays go to one commit call, which is not awaited here.
            Workspace.Instance.CommitAsync(redoShapes.ToArray(), undoShapes.ToArray());
        }

        /// <summary>
        /// Pairs each neighbour wall with the end point of this wall that it touches. It holds a
        /// lazy iterator, so every enumeration runs the Shapes lookup again, including once per
        /// preview frame.
        /// </summary>
        private IEnumerable<(WallBaseOutputDto wallBaseOutput, Point3d point)> _adjacents;

        /// <summary>
        /// Filled by IsMove when CanMove is read. It is the only direction along which the wall may
        /// move.
        /// </summary>
        private Vector3d _moveVector;

        private Line _moveLine;

        /// <summary>
        /// Spans far in both directions along _moveVector through the start point. Any cursor
        /// position can then be projected onto it.
        /// </summary>
        private void CreateMoveLine()
        {
            Point3d p1 = _startPoint + _moveVector * 1000000000;
            Point3d p2 = _startPoint - _moveVector * 10000000000;
            _moveLine = new Line(p1, p2);
        }
        /// <summary>
        /// Rebuilds the transform and all preview geometry from scratch on each frame of dynamic
        /// drawing.
        /// </summary>
        private void GetPoint_DynamicDraw(object sender, GetPointDrawEventArgs e)
        {
            var transform = GetTransform(e.CurrentPoint);
            GetPreviewGeometries(transform);
            Preview(e.Display);
        }

        /// <summary>
        /// Example: with _moveVector (1,0,0), start (0,0,0) and cursor (300,80,0), the cursor
        /// projects to (300,0,0). The result is a translation of (300,0,0).
        /// </summary>
        private Transform GetTransform(Point3d currentPoint)
        {
            double t = _moveLine.ClosestParameter(currentPoint);
            return Transform.Translation(_moveLine.PointAt(t) - _startPoint);
        }

        private void GetPreviewGeometries(Transform transform)
        {
            // Cleared first so earlier frames' previews don't pile up.
            _previewGeometries.Clear();
            GetSelfMoveGeometries(transform);
            GetAdjacentMoveGeometries(transform);
        }
        /// <summary>
        /// Transforms clones of the stored borders, so the output itself stays unchanged while
        /// previewing.
        /// </summary>
        private void GetSelfMoveGeometries(Transform transform)
        {
            var newCrvs = new List<Curve>()
            {
                _wallBaseOutput.LeftBorder.DeepClone<Curve>(),
                _wallBaseOutput.RightBorder.DeepClone<Curve>()
            };
            newCrvs.ForEach(x => x.Transform(transform));
            _previewGeometries.AddRange(newCrvs);
        }
        /// <summary>
        /// Moves this wall's base line by the transform, then recomputes each neighbour's base
        /// curve against it. Each neighbour is shown by its offset borders.
        /// </summary>
        private void GetAdjacentMoveGeometries(Transform transform)
        {
            Line currentBaseLine = new Line(_wallBaseOutput.BaseCurve.PointAtStart, _wallBaseOutput.BaseCurve.PointAtEnd);
            currentBaseLine.Transform(transform);
            foreach (var item in _adjacents)
            {
                var curve = GetNewBaseCurve(item.wallBaseOutput, item.point, currentBaseLine);

                _previewGeometries.AddRange(GetDisplayBorders(item.wallBaseOutput, curve));
            }
        }
        /// <summary>
        /// The intersection treats both lines as unbounded, so the new end can lie beyond either
        /// segment. Example: a neighbour runs (0,0) to (0,1000) and is joined at (0,0), and the
        /// moved base line is y=200. Its far point is (0,1000), and the new curve runs (0,1000) to
        /// (0,200). It is then reversed to (0,200) to (0,1000), keeping the original start.
        /// </summary>
        private Curve GetNewBaseCurve(WallBaseOutputDto wallBaseOutput, Point3d adjacentPoint, Line currentBaseLine)
        {
            // 获取相邻墙体中除开端点的另一个点，isStart为false说明end点是本墙体的端点（相接点），isStart为true则start点是本墙体的端点（相接点
            var adjacentFarPoint = GetAdjacentFarPoint(wallBaseOutput, adjacentPoint, out bool isStart);
            // 相邻墙体由相接点的基线
            Line adjacentLine = new Line(wallBaseOutput.BaseCurve.PointAtStart, wallBaseOutput.BaseCurve.PointAtEnd);
            // 求当前移动墙体基线与相邻墙体基线的交点
            Intersection.LineLine(currentBaseLine, adjacentLine, out var a1, out var b1, 1, false);
            // 相邻墙体的新的基线
            var curve = new LineCurve(adjacentFarPoint, currentBaseLine.PointAt(a1));
            // 求出的端点顺序可能与原端点相反，如果是相反则将基线进行反向
            if (!isStart)
            {
                curve.Reverse();
            }
            return curve;
        }

        /// <summary>
        /// Uses the same sign rule as Build: left offset by -LeftWidth and right by +RightWidth in
        /// world XY with tolerance 1. The first curve of each offset is taken.
        /// </summary>
        private Curve[] GetDisplayBorders(WallBaseOutputDto wallBaseOutput, Curve newBaseCurve)
        {
            List<Curve> newOutLines = new List<Curve>();
            var newLeftLine = newBaseCurve.Offset(Rhino.Geometry.Plane.WorldXY, -wallBaseOutput.LeftWidth, 1, CurveOffsetCornerStyle.None).First();
            var newRightLine = newBaseCurve.Offset(Rhino.Geometry.Plane.WorldXY, wallBaseOutput.RightWidth, 1, CurveOffsetCornerStyle.None).First();
            newOutLines.Add(newLeftLine);
            newOutLines.Add(newRightLine);
            return newOutLines.ToArray();
        }

        #endregion

        /// <summary>
        /// Builds the preview from the current points. It returns early until a start is set or
        /// when the two points give an invalid line curve, such as equal points. The base curve and
        /// both borders are added to the previews only when all three exist.
        /// </summary>
        public override void Build()
        {
            if (!_isStartSet)
            {
                return;
            }

            WallBaseInputDto wallInput = Input as WallBaseInputDto;
            wallInput.BaseCurve = new LineCurve(_startPoint, _endPoint);
            if (!wallInput.BaseCurve.IsValid)
            {
                return;
            }

            Build(wallInput);
            if (wallInput.BaseCurve != null && wallInput.LeftBorder != null && wallInput.RightBorder != null)
            {
                _previewGeometries.Add(wallInput.BaseCurve);
                _previewGeometries.Add(wallInput.LeftBorder);
                _previewGeometries.Add(wallInput.RightBorder);
            }

        }

        /// <summary>
        /// Sets both ends to the current floor's elevation plus DisplayHeight. For example,
        /// elevation 3000 with DisplayHeight 100 gives Z 3100. A zero width reuses a copy of the
        /// base line instead of offsetting. The borders change only when both curves exist, and the
        /// as LineCurve cast gives null for a curve that isn't a LineCurve.
        /// </summary>
        public override void Build(IShapeInput input)
        {
            WallBaseInputDto wallBase = input as WallBaseInputDto;

            Point3d sp = wallBase.BaseCurve.PointAtStart;
            Point3d ep = wallBase.BaseCurve.PointAtEnd;

            double elevation = Workspace.Instance.CurrentTypicalFloor.Elevation + wallBase.DisplayHeight;
            sp.Z = elevation;
            ep.Z = elevation;
            wallBase.BaseCurve = new LineCurve(sp, ep);

            Curve leftCurve = wallBase.LeftWidth == 0 ? wallBase.BaseCurve.DuplicateCurve() : wallBase.BaseCurve.Offset(Rhino.Geometry.Plane.WorldXY, -wallBase.LeftWidth, 1, CurveOffsetCornerStyle.None)?.FirstOrDefault();
            Curve rightCurve = wallBase.RightWidth == 0 ? wallBase.BaseCurve.DuplicateCurve() : wallBase.BaseCurve.Offset(Rhino.Geometry.Plane.WorldXY, wallBase.RightWidth, 1, CurveOffsetCornerStyle.None)?.FirstOrDefault();
            if (leftCurve != null && rightCurve != null)
            {
                wallBase.LeftBorder = leftCurve as LineCurve;
                wallBase.RightBorder = rightCurve as LineCurve;
            }
        }
        /// <summary>
        /// After the first point, the next pick rubber-bands from the start and prompts for a
        /// length.
        /// </summary>
        protected override void OnBeforeGetPoint(BaseGetPoint baseGetPoint)
        {
            base.OnBeforeGetPoint(baseGetPoint);
            if (_isStartSet)
            {
                baseGetPoint.SetBasePoint(_startPoint, false);
                baseGetPoint.DrawLineFromPoint(_startPoint, false);
                baseGetPoint.SetCommandPrompt("请输入长度");
            }
        }
        /// <summary>
        /// Cancelling goes back to waiting for a first point.
        /// </summary>
        protected override void OnGetPointCancel()
        {
            base.OnGetPointCancel();
            _isStartSet = false;
            _endPoint = default;
        }

        /// <summary>
        /// The first successful pick only marks the start as set. Each later pick commits the
        /// current wall, swaps in a clone of Input as the next wall's input, and starts it at the
        /// previous end. Picks A, B and C therefore give walls A–B and B–C.
        /// </summary>
        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess)
            {
                return;
            }
            if (!_isStartSet)
            {
                _isStartSet = true;
                return;
            }
            if ((Input as WallBaseInputDto).BaseCurve != null)
            {
                Workspace.Instance.CommitInputAsync(Input, "add", "input");
                Input = Input.DeepClone();
                _startPoint = _endPoint;
            }
        }

        /// <summary>
        /// Captures both ends for the grip handlers. The two ends must differ, since Dictionary.Add
        /// throws on a duplicate key.
        /// </summary>
        private Dictionary<Point3d, Action<Point3d, Point3d>> GetGripHandlerMap()
        {
            var wallBaseInput = Input as WallBaseInputDto;
            Dictionary<Point3d, Action<Point3d, Point3d>> valuePairs = new Dictionary<Point3d, Action<Point3d, Point3d>>();
            _gripEndPoint = wallBaseInput.BaseCurve.PointAtEnd;
            _gripStartPoint = wallBaseInput.BaseCurve.PointAtStart;
            valuePairs.Add(_gripEndPoint, EndPointGripHandler);
            valuePairs.Add(_gripStartPoint, StartPointGripHandler);
            return valuePairs;
        }

        /// <summary>
        /// Drags the start to point and keeps the end at the captured grip end. It then rebuilds
        /// the preview, setting _isStartSet first so Build proceeds.
        /// </summary>
        public virtual void StartPointGripHandler(Point3d original, Point3d point)
        {
            _isGrip = true;
            _isStartSet = true;
            _startPoint = point;
            _endPoint = _gripEndPoint;
            Clear();
            Build();
        }
        /// <summary>
        /// Acts only if _isStartSet is already true; otherwise the drag does nothing.
        /// </summary>
        public virtual void EndPointGripHandler(Point3d original, Point3d point)
        {
            if (_isStartSet)
            {
                _isGrip = true;
                _endPoint = point;
                _startPoint = _gripStartPoint;
                Clear();
                Build();
            }
        }

        /// <summary>
        /// Resets the drawing and grip state, then writes each grip's final spot to any base curve
        /// end within 1 unit of its original spot. Grips near neither end are ignored, and one grip
        /// can move both ends if they are that close.
        /// </summary>
        public void GripOver(params PeldatroGrip[] grips)
        {
            _isStartSet = false;
            _startPoint = default;
            _endPoint = default;
            _isGrip = false;

            var wall = Input as WallBaseInputDto;
            Point3d sp = wall.BaseCurve.PointAtStart;
            Point3d ep = wall.BaseCurve.PointAtEnd;
            foreach (var item in grips)
            {
                if (item.OriginalLocation.EpsilonEquals(sp, 1))
                {
                    sp = item.CurrentLocation;
                }
                if (item.OriginalLocation.EpsilonEquals(ep, 1))
                {
                    ep = item.CurrentLocation;
                }
            }
            wall.BaseCurve = new LineCurve(sp, ep);

        }


        /// <summary>
        /// 获取相邻墙体
        /// </summary>
        /// <param name="wallBaseOutput"></param>
        /// <returns></returns>
        private IEnumerable<(WallBaseOutputDto wallBaseOutput, Point3d point)> GetAdjacentWallBases(WallBaseOutputDto wallBaseOutput)
        {
            // A neighbour counts at an end only when both ids there are non-zero and equal. First
            // throws if no shape has that id, and the as cast gives null for a shape that isn't a
            // wall.
            if (wallBaseOutput.ALeftId != 0 && wallBaseOutput.ALeftId == wallBaseOutput.ARightId)
            {
                var a = Workspace.Instance.Shapes.First(x => x.Id == wallBaseOutput.ARightId) as WallBaseOutputDto;
                yield return (a, wallBaseOutput.BaseCurve.PointAtStart);
            }
            if (wallBaseOutput.BLeftId != 0 && wallBaseOutput.BLeftId == wallBaseOutput.BRightId)
            {
                var b = Workspace.Instance.Shapes.First(x => x.Id == wallBaseOutput.BRightId) as WallBaseOutputDto;
                yield return (b, wallBaseOutput.BaseCurve.PointAtEnd);
            }
        }

        /// <summary>
        /// Compares the neighbour's start with the shared point within 1 unit. If they match, the
        /// far point is its end and start is false.
        /// </summary>
        private Point3d GetAdjacentFarPoint(WallBaseOutputDto adjacentWall, Point3d adjacentPoint, out bool start)
        {
            if (adjacentWall.BaseCurve.PointAtStart.EpsilonEquals(adjacentPoint, 1))
            {
                start = false;
                return adjacentWall.BaseCurve.PointAtEnd;
            }
            else
            {
                start = true;
                return adjacentWall.BaseCurve.PointAtStart;
            }
        }

        private WallBaseOutputDto _wallBaseOutput;
        /// <summary>
        /// Each read looks up this wall's output by Input.Id and updates _wallBaseOutput and
        /// _moveVector. First throws if no shape has that id.
        /// </summary>
        public bool CanMove
        {
            get
            {
                _wallBaseOutput = Workspace.Instance.Shapes.First(x => x.Id == Input.Id) as WallBaseOutputDto;
                return _wallBaseOutput.IsMove(out _moveVector);
            }
        }
    }
}

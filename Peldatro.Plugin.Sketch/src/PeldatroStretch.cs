/*
 * Implements a Rhino command that stretches sketch shapes. The user drags rectangles to pick
 * shapes on the current typical floor, then gives a base point and a target point, and the grip
 * points inside the rectangles are moved by that translation. SelectShapes runs one rectangle
 * prompt after another while SelectDynamicDraw computes and highlights the shapes under the rubber
 * band, and GetPeldatroGrips turns each pick into an entry of _GripMap. Stretch previews the move
 * through StretchDynamicDraw and GetPreviewGrips. UpdateGrips then applies it, renumbers walls,
 * splits the edited inputs by whether they connect to other shapes, and commits them to the
 * workspace in two batches. State is shared through instance fields, which SelectShapes recreates
 * and RunCommand clears after each run.
 */
using Rhino.Commands;
using Rhino;
using Peldatro.Plugin.Graphics;
using Rhino.Input.Custom;
using Rhino.Input;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Display;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using Serilog;
using Peldatro.Plugin.Graphics.Interfaces;
using System;
using Rhino.UI;
using Peldatro.Common;
using Newtonsoft.Json;
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;

namespace Peldatro.Plugin.Sketch
{
    /// <summary>
    /// State is kept in fields so the dynamic-draw callbacks and the keyboard handler, which
    /// receive only event arguments, can read and update the current selection.
    /// </summary>
    public class PeldatroStretch : Command
    {
        private Point3d _rectangleStartPoint;
        private Point3d _rectangleEndPoint;
        /// <summary>
        /// Candidates for this run, fixed in RunCommand; every picking test in SelectDynamicDraw
        /// reads only this array.
        /// </summary>
        private IShapeOutput[] _shapes;
        private List<IShapeOutput> _selectedShapes;
        private Rectangle3d _selectRectangle;
        private Point3d _basePoint;
        /// <summary>
        /// Each key is a freshly created render object bound to one shape's input, and its value
        /// lists the grip points that UpdateGrips will translate.
        /// </summary>
        private Dictionary<IGrip, List<PeldatroGrip>> _GripMap;
        /// <summary>
        /// Set only by the space-key handler; it decides whether SelectShapes keeps or discards the
        /// selection when its loop ends.
        /// </summary>
        private bool _isSelected;
        private List<Rectangle3d> _selectRectangles;
        /// <summary>
        /// Shapes under the rectangle currently being drawn, recomputed on every redraw of the
        /// end-point prompt.
        /// </summary>
        private List<IShapeOutput> _currSelectedShapes;
        /// <summary>
        /// Becomes true once a first start point is picked, so a space press before any rectangle
        /// has begun does not end selection.
        /// </summary>
        private bool _beginSelect;
        /// <summary>
        /// True means rectangles add to the selection, false means they remove from it.
        /// </summary>
        private OptionToggle _optionToggle;
        private BaseGetPoint _getPoint;
        /// <summary>
        /// Time of the last key accepted by RhinoApp_KeyboardEvent, used for its debounce.
        /// </summary>
        private DateTime _lastKeyTime;
        private int _lastKey;

        public override string EnglishName => "PeldatroStretch";

        public PeldatroStretch()
        {
            
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Reset so a space press before the first rectangle of this run cannot end selection.
            _beginSelect = false;
            // Only sketch shapes with segments can be picked, because both picking tests work on
            // the bounding box of Segments.
            _shapes = Workspace.Instance.Shapes
                .OfType<SketchBaseOutputDto>()
                //只筛选出边界能点选的图形
                .Where(x => x.Segments != null && x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id).ToArray();
            if (!_shapes.Any())
            {
                Log.Error("不存在可以拉伸的图形");
                return Result.Nothing;
            }
            // Stretch returns at once when selection was discarded, because SelectShapes then
            // leaves _GripMap empty.
            SelectShapes(); 
            Stretch();
            // Clean-up for the next run; _GripMap is not cleared here and is recreated by
            // SelectShapes.
            _selectedShapes.ForEach(s => Workspace.Instance.HighlightPeldatroShape(s.Id, false));
            _selectedShapes.Clear();
            _selectRectangles.Clear();
            _beginSelect = false;
            _isSelected = false;
            return Result.Success;
        }

        private void SelectShapes()
        {
            // Subscribed only while selecting; the handler is removed after the loop below.
            RhinoApp.KeyboardEvent += RhinoApp_KeyboardEvent;
            _selectRectangles = new List<Rectangle3d>();
            _selectedShapes = new List<IShapeOutput>();
            _GripMap = new Dictionary<IGrip, List<PeldatroGrip>>();
            _optionToggle = new OptionToggle(true, new LocalizeStringPair("r","取消选择"), new LocalizeStringPair("s", "选择"));

            // Each pass handles one rectangle: a start point, an end point with rubber-band
            // preview, then an update of the selection and the grip map. Passes end through a
            // break when a prompt is cancelled or returns nothing, or when _isSelected is found
            // true at the top.
            while (!_isSelected)
            {
                // SelectDynamicDraw replaces this list on each redraw, so after the end point it
                // holds the shapes under the final rectangle.
                _currSelectedShapes = [];
                if (!GetInSketchViewStartPoint(out _rectangleStartPoint))
                {
                    break;
                }
                else
                {
                    _beginSelect = true;
                }
                if (!GetInSketchViewEndPoint(out _rectangleEndPoint))
                {
                    break;
                }
                // The stored rectangle lies on world XY, while the preview in SelectDynamicDraw
                // uses the sketch view's construction plane.
                _selectRectangle = new Rectangle3d(Plane.WorldXY, _rectangleStartPoint, _rectangleEndPoint);
                //检验选择的图形
                if (_optionToggle.CurrentValue)
                {
                    // Only add rectangles are kept; GetPreviewGrips and GetPeldatroGrips treat a
                    // point as movable if it lies inside any of them.
                    _selectRectangles.Add(_selectRectangle);
                    // Duplicates are not filtered, so a shape picked twice appears twice here.
                    _selectedShapes.AddRange(_currSelectedShapes);

                }
                else
                {
                    // Except removes every occurrence of the deselected shapes and returns the
                    // rest without duplicates.
                    _selectedShapes = _selectedShapes.Except(_currSelectedShapes).ToList();
                }
                //获取控制点
                GetPeldatroGrips();
            }
            // When the loop broke without the space-key handler having set _isSelected, everything
            // is unhighlighted and the grip map emptied, so Stretch does nothing.
            if (!_isSelected)
            {
                Workspace.Instance.RhinoDoc.Objects.ForEach(o => o.Highlight(false));
                _selectedShapes.Clear();
                _GripMap.Clear();

            }
            // Reset so the next run starts with the loop active; _lastKeyTime is left as is, so
            // the debounce window carries over.
            _isSelected = false;
            _lastKey = 0;
            RhinoApp.KeyboardEvent -= RhinoApp_KeyboardEvent;
        }

        /// <summary>
        /// Returns false with a default point on cancel or empty input. Otherwise it prompts again
        /// whenever the call only flipped the select/deselect toggle, so a returned point comes
        /// from a Get that left the toggle unchanged.
        /// </summary>
        private bool GetInSketchViewStartPoint(out Point3d point)
        {
            while (true)
            {
                _getPoint = new BaseGetPoint();
                // Captured before Get so a toggle change made during the prompt can be detected
                // afterwards.
                var optionCurrentValue = _optionToggle.CurrentValue;
                _getPoint.SetCommandPrompt("请选择对象，结束选择按空格键");
                // Passed by ref, so choosing the option updates _optionToggle itself.
                _getPoint.AddOptionToggle(new LocalizeStringPair("sr", "选择与取消选择(Shift切换)"), ref _optionToggle);
                var getResult = _getPoint.Get();

                if (_getPoint.CommandResult() == Result.Cancel || getResult == GetResult.Nothing)
                {
                    point = new Point3d();
                    return false;
                }

                point = _getPoint.Point();

                // Only break if toggle value has been the same after calling get
                if (optionCurrentValue == _optionToggle.CurrentValue)
                {
                    break;
                }

                _getPoint.Dispose();
            }
            _getPoint.Dispose();
            return true;
        }

        /// <summary>
        /// Same contract as GetInSketchViewStartPoint, but each prompt also hooks SelectDynamicDraw
        /// so the rectangle and the picked shapes are previewed while the cursor moves.
        /// </summary>
        private bool GetInSketchViewEndPoint(out Point3d point)
        {
            while (true)
            {
                _getPoint = new BaseGetPoint();
                _getPoint.SetCommandPrompt("请选择对象，结束选择按空格键");
                _getPoint.AddOptionToggle(new LocalizeStringPair("sr", "选择与取消选择(Shift切换)"), ref _optionToggle);
                _getPoint.OnGetPointDynamicDraw += SelectDynamicDraw;
                var optionCurrentValue = _optionToggle.CurrentValue;
                var getResult = _getPoint.Get();
                if (_getPoint.CommandResult() == Result.Cancel || getResult == GetResult.Nothing)
                {
                    point = new Point3d();
                    return false;
                }
                point = _getPoint.Point();
                if (optionCurrentValue == _optionToggle.CurrentValue)
                {
                    break;
                }
                _getPoint.Dispose();
            }
            _getPoint.Dispose();
            return true;
        }
        /// <summary>
        /// Ignores every key that arrives less than 500 ms after the last accepted one, and only
        /// accepted keys restart the window. Example: with keys at 0, 300 and 700 ms, the key at 0
        /// is accepted, 300 is dropped, and 700 is accepted because 700 ms have passed since 0.
        /// </summary>
        private void RhinoApp_KeyboardEvent(int key)
        {
            if(_lastKeyTime != default)
            {
                if((DateTime.Now - _lastKeyTime).TotalMilliseconds < 500)
                {
                    return;
                }
                else
                {
                    _lastKeyTime = DateTime.Now;
                    _lastKey = key;
                }
            }
            else
            {
                _lastKeyTime = DateTime.Now;
                _lastKey = key;
            }    
            //停止选择
            if (key == (int)System.Windows.Forms.Keys.Space && _beginSelect)  //空格键
            {
                _isSelected = true;
            }
            if (key == (int)System.Windows.Forms.Keys.ShiftKey)  //shift键
            {
                // Shift sends the keystrokes S and a space to the command line.
                RhinoApp.SendKeystrokes("S ", false);
            }
        }
        /// <summary>
        /// Takes a base point, then a target point with a live preview, and applies the translation
        /// from base to target to every mapped grip. Cancelling either prompt leaves the shapes
        /// unchanged.
        /// </summary>
        private void Stretch()
        {
            if(!_GripMap.Any())
            {
                return;
            }
            BaseGetPoint baseGetPoint = new();
            baseGetPoint.SetCommandPrompt("请确定基点：");
            baseGetPoint.Get();
            if (baseGetPoint.CommandResult() == Result.Cancel)
            {
                return;
            }
            _basePoint = baseGetPoint.Point();
            baseGetPoint = new BaseGetPoint();
            // SetBasePoint and DrawLineFromPoint give a rubber band from the base point while the
            // target is picked.
            baseGetPoint.SetBasePoint(_basePoint, true);
            baseGetPoint.DrawLineFromPoint(_basePoint, true);
            baseGetPoint.SetCommandPrompt("请输入长度：");
            baseGetPoint.OnGetPointDynamicDraw += StretchDynamicDraw;
            baseGetPoint.Get();
            if(baseGetPoint.CommandResult() == Result.Cancel)
            {
                return;
            }
            // Example: base (0,0,0) and target (500,200,0) give a translation by (500,200,0).
            Transform transform = Transform.Translation(baseGetPoint.Point() - _basePoint);
            // UpdateGrips is async void, so this call returns at its first incomplete await; all
            // of its reads of _GripMap happen before any await.
            UpdateGrips(transform);
            
        }

        /// <summary>
        /// Clears each key's PreviewGeometries, calls every handler whose key point lies strictly
        /// inside one of the kept rectangles with the old and the moved point, then collects the
        /// geometries. Points on a rectangle's edge are not Inside. This re-tests points against
        /// all rectangles on each redraw, whereas UpdateGrips moves only the grips stored when the
        /// shape was last picked.
        /// </summary>
        private IEnumerable<GeometryBase> GetPreviewGrips(Transform transform)
        {
            List<GeometryBase> result = [];
            foreach (var gl in _GripMap)
            {
                gl.Key.PreviewGeometries.Clear();
                gl.Key.GripHandlerMap.Where(x => _selectRectangles.Any(s => s.Contains(x.Key) == PointContainment.Inside)).ForEach(x =>
                {
                    var action = x.Value;
                    Point3d point = x.Key;
                    // Point3d is a struct, so only the local copy moves and the map key keeps the
                    // original location.
                    point.Transform(transform);
                    action?.Invoke(x.Key, point);
                });
                result.AddRange(gl.Key.PreviewGeometries);
            }
            return result;
        }

        /// <summary>
        /// Applies the translation, then builds a linked set. It holds walls that cross another
        /// existing wall away from their own ends, unlinked walls that touch those, rooms whose
        /// contour meets such a wall, and openings on such walls. The rest form the plain set. Each
        /// set is committed as one batch together with old copies to delete.
        /// </summary>
        private async void UpdateGrips(Transform transform)
        {
            List<IShapeInput> newInputs = [];
            List<IShapeInput> linkToOtherShapes = [];
            foreach (var gl in _GripMap)
            {
                foreach(PeldatroGrip grip in gl.Value)
                {
                    // Grips are placed from OriginalLocation, so the move is applied once from the
                    // picked position.
                    Point3d location = grip.OriginalLocation;
                    location.Transform(transform);
                    grip.CurrentLocation = location;
                }
                // After GripOver, the render object's Input is collected as the edited shape.
                gl.Key.GripOver([.. gl.Value]);
                newInputs.Add(gl.Key.Input);
            }
            //获取该图形是否连接其他图形
            List<IShapeInput> notLinkedWalls = [];
            foreach (var item in newInputs)
            {
                if (item is WallBaseInputDto wallBaseInput)
                {
                    var isLink = false;
                    foreach (var shape in Workspace.Instance.Shapes.OfType<WallBaseOutputDto>().ToArray())
                    {
                        if (shape.Id != item.Id)
                        {
                            //获取所有与墙图形相交的点
                            var points = (from a in Rhino.Geometry.Intersect.Intersection.CurveCurve(wallBaseInput.BaseCurve, shape.BaseCurve, 1, 1)
                                          select a.PointA).ToList();
                            // A crossing counts as a link only if it lies more than 1 unit from
                            // both ends of the moved wall. Example: for a moved wall from (0,0) to
                            // (1000,0), another wall met at (500,0) links it, but one met only at
                            // (1000,0) does not.
                            if (points.Where(x => !x.EpsilonEquals(wallBaseInput.BaseCurve.PointAtStart, 1) && !x.EpsilonEquals(wallBaseInput.BaseCurve.PointAtEnd, 1)).Count() > 0)
                            {
                                isLink = true;
                                break;
                            }
                        }
                    }
                    if (isLink)
                    {
                        linkToOtherShapes.Add(wallBaseInput);
                    }
                    else
                    {
                        notLinkedWalls.Add(wallBaseInput);
                    }
                }

            }
            List<IShapeInput> linkedShapes = [];
            linkedShapes.AddRange(linkToOtherShapes);
            //筛选与连接图形的未连接图形
            foreach (var item in linkToOtherShapes.OfType<WallBaseInputDto>())
            {
                foreach (var noLink in notLinkedWalls.OfType<WallBaseInputDto>())
                {
                    if (Rhino.Geometry.Intersect.Intersection.CurveCurve(item.BaseCurve, noLink.BaseCurve, 1, 1).Any())
                    {
                        // Deduplicated by id, since one unlinked wall may touch several linked
                        // ones.
                        if (!linkedShapes.Any(x => x.Id == noLink.Id))
                        {
                            linkedShapes.Add(noLink);
                        }
                    }
                }
            }
            linkToOtherShapes = linkedShapes;
            //仅需继续判断房间图形的连接情况
            foreach (var item in newInputs)
            {
                // Rooms join the linked set when their contour intersects the contour of any wall
                // in it; other rooms stay in the plain set.
                if(item is RoomBaseInputDto roomInput)
                {
                    var isLink = false;
                    foreach(var wall in linkToOtherShapes.OfType<WallBaseInputDto>())
                    {
                        if(Intersection.CurveCurve(wall.Contour, roomInput.Contour, 1, 1).Count > 0)
                        {
                            isLink = true;
                            break;
                        }
                    }
                    if(isLink)
                    {
                        linkToOtherShapes.Add(roomInput);
                    }
                }
            }

            // Deep copies taken before any id changes keep the original ids, and they are passed
            // to the commits as the shapes to delete.
            List<IShapeInput> allDeletes = newInputs.DeepClone();
            List<IShapeInput> linkToOtherShapesOfDeleted = linkToOtherShapes.DeepClone();
            //先修改id，然后包含图形id的图形需修改id
            var wallInputs = newInputs.OfType<WallBaseInputDto>();
            List<long> ids = [];
            if (wallInputs.Any())
            {
                // One new id is requested for each wall input.
                ids = await PeldatroClientCommunication.HttpGetAsync<List<long>>($"/sketch/Ids/nextId/{wallInputs.Count()}");
            }
            var index = 0;
            Dictionary<long, long> idMap = [];
            foreach (var item in newInputs)
            {
                // Only WallInputDto is re-numbered here; an opening that refers to a wall that was
                // not re-numbered keeps its wall id.
                if (item is WallInputDto wallInput)
                {
                    var id = ids[index];
                    index++;
                    // idMap lets the openings below follow their walls to the new ids.
                    idMap.Add(wallInput.Id, id);
                    wallInput.Id = id;
                }
            }
            foreach (var item in newInputs)
            {
                if (item is WallOpeningBaseInputDTO wallOpeningInput)
                {
                    // A corner window refers to two walls and joins the linked set if either of
                    // them is linked.
                    if (wallOpeningInput is CornerWindowInputDTO conerWindowInput)
                    {
                        if (idMap.TryGetValue(conerWindowInput.FirstWallId, out var firstWallId)) conerWindowInput.FirstWallId = firstWallId;
                        if (idMap.TryGetValue(conerWindowInput.SecondWallId, out var secondWallId)) conerWindowInput.SecondWallId = secondWallId;
                        if (linkToOtherShapes.Any(x => x.Id == conerWindowInput.FirstWallId) || linkToOtherShapes.Any(x => x.Id == conerWindowInput.SecondWallId))
                        {
                            linkToOtherShapes.Add(conerWindowInput);
                            // Cloned before the id reset below, so the copy to delete keeps the
                            // opening's original id.
                            linkToOtherShapesOfDeleted.Add(conerWindowInput.DeepClone());
                        }
                    }
                    else
                    {
                        if (idMap.TryGetValue(wallOpeningInput.WallId, out var newWallId)) wallOpeningInput.WallId = newWallId;
                        if (linkToOtherShapes.Any(x => x.Id == wallOpeningInput.WallId))
                        {
                            linkToOtherShapes.Add(wallOpeningInput);
                            linkToOtherShapesOfDeleted.Add(wallOpeningInput.DeepClone());
                        }
                    }
                }
            }
            // New shapes carry no id, except walls, which keep the fresh ids fetched above for their openings.
            newInputs.Where(x => x.ObjectType != default && x is not WallInputDto).ForEach(x => x.Id = 0);
            // The linked items are the same objects held in newInputs, so they drop out of the
            // plain set.
            var upDateShapes = newInputs.Except(linkToOtherShapes).ToArray();
            // Old copies whose id appears among the linked deletions are left to the second
            // commit.
            var deleteShapes = allDeletes.Where(x => !linkToOtherShapesOfDeleted.Any(l => l.Id == x.Id)).ToArray();
            // When the plain set is empty, nothing is committed here, including its deletions.
            if (upDateShapes.Any())
            {
                await Workspace.Instance.CommitAsync(upDateShapes, deleteShapes, "正在保存", "add", "stretch");
            }
            //确定和这些图形相关的其他图形，整体进行修改图形
            var newInputs1 = linkToOtherShapes.ToArray();
            var deletedShapes1 = linkToOtherShapesOfDeleted.ToArray();
            // The linked shapes are committed together, with their old copies as deletions.
            if (newInputs1.Any())
            {
                await Workspace.Instance.CommitAsync(newInputs1, deletedShapes1, "正在保存", "add", "input");
            }


        }

        /// <summary>
        /// Preview for the target prompt: the translation from _basePoint to the cursor is turned
        /// into preview geometry and drawn.
        /// </summary>
        private void StretchDynamicDraw(object sender, GetPointDrawEventArgs e)
        {
            Transform transform = Transform.Translation(e.CurrentPoint - _basePoint);
            var geometries = GetPreviewGrips(transform);
            Preview(geometries, e.Display);
        }

        /// <summary>
        /// Hatches, text and breps get their own draw calls; anything else is passed to DrawCurve
        /// as a Curve. Text is drawn at height 100, centred on its plane.
        /// </summary>
        private void Preview(IEnumerable<GeometryBase> geometries, DisplayPipeline display)
        {
            foreach (var item in geometries)
            {
                if (item == null)
                {
                    continue;
                }
                if (item is Hatch hatch)
                {
                    display.DrawHatch(hatch, Color.Red, Color.Red);
                }
                else
                {
                    if (item is TextEntity text)
                    {
                        display.Draw3dText(text.PlainText, Color.LightGray, text.Plane, 100, null, false,
                            false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
                    }
                    else
                    {
                        if (item is Brep brep)
                        {
                            display.DrawBrepWires(brep, Color.Red);
                        }
                        else
                        {
                            display.DrawCurve(item as Curve, Color.Red);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Runs on each cursor move of the end-point prompt, redrawing the rubber band and
        /// recomputing _currSelectedShapes.
        /// </summary>
        private void SelectDynamicDraw(object sender, GetPointDrawEventArgs e)
        {
            _rectangleEndPoint = e.CurrentPoint;
            // Dragging right selects by window; dragging left, or straight up or down, selects by
            // crossing. Example: with start X 0, a cursor at X 50 picks only shapes whose segment
            // bounding box lies fully inside, while a cursor at X -50 picks any shape whose box
            // overlaps.
            bool isRightSelect = _rectangleEndPoint.X > _rectangleStartPoint.X;
            _selectRectangle = new Rectangle3d(Workspace.Instance.SketchView.ActiveViewport.ConstructionPlane(), _rectangleStartPoint, _rectangleEndPoint);
            PolylineCurve polylineCurve = _selectRectangle.ToPolyline().ToPolylineCurve();
            //绘制矩形范围
            var hatchPattern = Workspace.Instance.RhinoDoc.HatchPatterns.First(x => x.Name == "单一颜色");
            var hatch = Hatch.Create(new List<Curve> { polylineCurve }, hatchPattern.Index, 0, 100, 1).FirstOrDefault();
            if (hatch == null)
            {
                return;
            }
            // Drawing and the selection update below happen only in the viewport with this name;
            // other viewports return early.
            if (e.Display.Viewport.Name != "草图")
            {
                return;
            }
            if (isRightSelect)
            {
                e.Display.DrawCurve(polylineCurve, Color.Gray);
                e.Display.DrawHatch(hatch,
                    Color.FromArgb(100, 25, 55, 98), Color.FromArgb(0, 25, 55, 98));

            }
            else
            {
                e.Display.DrawDottedPolyline(_selectRectangle.ToPolyline(), Color.Gray, true);
                e.Display.DrawHatch(hatch,
                    Color.FromArgb(100, 25, 91, 49), Color.FromArgb(0, 25, 91, 49));
            }

            //预览图列表
            _currSelectedShapes.ForEach(x => Workspace.Instance.HighlightPeldatroShape(x.Id, false));
            _currSelectedShapes = isRightSelect
                ? _shapes.Where(x => _selectRectangle.BoundingBox.Contains(x.Segments.GetBoundingBox())).ToList()
                : _shapes.Where(x => BoundingBox.Intersection(x.Segments.GetBoundingBox(), _selectRectangle.BoundingBox).IsValid).ToList();
            // In deselect mode the shapes are still recomputed, for GetPeldatroGrips and
            // SelectShapes, but are left unhighlighted.
            if (!_optionToggle.CurrentValue)
            {
                _currSelectedShapes.ForEach(x => Workspace.Instance.HighlightPeldatroShape(x.Id, false));
                return;
            }
            _currSelectedShapes.ForEach(x => Workspace.Instance.HighlightPeldatroShape(x.Id, true));
        }

        /// <summary>
        /// Updates _GripMap from the shapes under the last rectangle. In deselect mode their
        /// entries are removed by shape id. In select mode each shape with a grip-capable render
        /// object gets a new entry whose grips are the handler points inside any kept rectangle.
        /// </summary>
        private void GetPeldatroGrips()
        {
            if (!_optionToggle.CurrentValue)
            {
                foreach (var sh in _currSelectedShapes)
                {
                    // Every grip entry for a shape is removed; a shape picked by several
                    // rectangles may have several entries.
                    var needRemoves = _GripMap.Where(x => x.Key.Input.Id == sh.Id).ToList();
                    if (needRemoves.Any())
                    {
                        needRemoves.ForEach(x => _GripMap.Remove(x.Key));
                    }
                }
            }
            else
            {
                foreach (var shape in _currSelectedShapes)
                {
                    // Shapes whose object type has no render object, or one that is not an IGrip,
                    // get no entry and are not moved.
                    Workspace.Instance.RenderObjectTypeMap.TryGetValue(shape.ObjectType, out var renderObject);
                    if (renderObject != null)
                    {
                        if (renderObject is IGrip grip)
                        {
                            // A new instance of the registered render object's type is created,
                            // which needs a public parameterless constructor, and its registered
                            // events are cancelled right after.
                            var newGrip = (IGrip)Activator.CreateInstance(grip.GetType());
                            newGrip.Input = shape.GetShapeInput();
                            (newGrip as RenderObjectBase).CancelRegisterEvents();
                            // Tested against every kept rectangle, not only the latest, so
                            // re-picking a shape also collects points covered by earlier
                            // rectangles.
                            var actions = newGrip.GripHandlerMap.Where(x => _selectRectangles.Any(s => s.Contains(x.Key) == PointContainment.Inside));
                            var peldatroGrips = new List<PeldatroGrip>();
                            foreach (var action in actions)
                            {
                                var peldatroGrip = new PeldatroGrip(action.Key);
                                peldatroGrips.Add(peldatroGrip);
                            }
                            // A shape picked again replaces its earlier entry, and a shape with no
                            // handler point inside still gets an entry with an empty list.
                            foreach (var existing in _GripMap.Keys.Where(x => x.Input.Id == shape.Id).ToList())
                            {
                                _GripMap.Remove(existing);
                            }
                            _GripMap.Add(newGrip, peldatroGrips);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the handler points that match, within 1 unit, the original location of any given
        /// Rhino grip object. It adds entries without removing earlier ones for the same shape.
        /// </summary>
        private void GetPeldatroGrips(GripObject[] grips,IShapeOutput[] shapes)
        {
            foreach (var shape in shapes)
            {
                Workspace.Instance.RenderObjectTypeMap.TryGetValue(shape.ObjectType, out var renderObject);
                if (renderObject != null)
                {
                    if (renderObject is IGrip grip)
                    {
                       var newGrip = (IGrip)Activator.CreateInstance(grip.GetType());
                        newGrip.Input = shape.GetShapeInput();
                        (newGrip as RenderObjectBase).CancelRegisterEvents();
                        var actions = newGrip.GripHandlerMap.Where(x => grips.Any(g => g.OriginalLocation.EpsilonEquals(x.Key, 1)));
                        var peldatroGrips = new List<PeldatroGrip>();
                        foreach (var action in actions)
                        {
                            var peldatroGrip = new PeldatroGrip(action.Key);
                            peldatroGrips.Add(peldatroGrip);
                        }
                        _GripMap.Add(newGrip, peldatroGrips);
                    }
                }
            }
        }
    }
}

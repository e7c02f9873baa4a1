/*
 * Manages the workspace's Rhino views and layer visibility as the user switches design tabs, and
 * passes Rhino command, keyboard, mouse and transform events on to the workspace's own events and
 * to the documentation service. A tab change sets _showSketch, then an UpdateViewFor method
 * renames and restyles the solid viewport, locks or unlocks Sketch layers, and opens or closes the
 * "图纸" sheet view, halving or doubling the other views' heights so they share the window.
 * Command_BeginCommand sets per-command flags kept on the workspace. Before Rhino transforms
 * objects, the affected shapes are found through RhinoObjectMap, and moved drawings and cameras
 * are sent to the server with HTTP PUT calls.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Geometry;
using Peldatro.Infra.Core;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.Graphics.Views;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Mapster;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Peldatro.Documentation.Application.Contracts.DTOs;


using RhinoApp = Rhino.RhinoApp;


namespace Peldatro.Plugin.Graphics
{
    /// <summary>
    /// 工作空间
    /// </summary>
    public partial class Workspace
    {
        /// <summary>
        /// 实体视图聚焦时显示草图i，失去焦点时隐藏草图
        /// </summary>
        private void RefreshSolidView()
        {
            // Does nothing until the solid view exists; _showSketch decides between the shaded
            // sketch look and the rendered solid look.
            if (SolidView != null)
            {
                SolidView.ActiveViewport.Name = _showSketch ? "草图_三维" : "实体";
                SolidView.ActiveViewport.DisplayMode = _showSketch
                    ? DisplayModeDescription.GetDisplayMode(DisplayModeDescription.ShadedId)
                    : DisplayModeDescription.GetDisplayMode(DisplayModeDescription.RenderedId);
            }
        }

        private void Navigations_TabItemChanged(int index)
        {
            // Tab changes are ignored until the floor list has loaded, because the view updates
            // below read floor and layer state.
            if (Navigations.Floorlist == null) return;
            switch (index)
            {
                // Only the Sketch tab turns _showSketch on; every other tab, including unknown
                // indexes, turns it off before the view update runs, so RefreshSolidView sees the
                // new value.
                case (int)DesignSpaceTabIndex.Sketch:
                    _showSketch = true;
                    UpdateViewForSketch();
                    RefreshView();
                    break;
                case (int)DesignSpaceTabIndex.Solid:
                    _showSketch = false;
                    UpdateViewForSketch();
                    RefreshView();
                    break;
                case (int)DesignSpaceTabIndex.SpacePartitioning:
                    _showSketch = false;
                    UpdateViewForZone();
                    RefreshView();
                    break;
                case (int)DesignSpaceTabIndex.Documentation:
                    _showSketch = false;
                    UpdateViewForDocumentation();
                    RefreshView();
                    break;
                // Unknown indexes are treated like the Solid tab.
                default:
                    _showSketch = false;
                    UpdateViewForSketch();
                    RefreshView();
                    break;
            }
        }

        private void DelZone()
        {
            // FindByFullPath returns -1 when no layer has this path, so a document without zones
            // is left untouched.
            var layerIndex = RhinoDoc.Layers.FindByFullPath("Architecture::Zone", -1);
            if (layerIndex != -1)
            {
                var layer = RhinoDoc.Layers[layerIndex];
                DelObjectsByLayer(layer);
            }
        }
        private void UpdateViewForZone()
        {
            // The solid view is reused as the zone view: it is renamed and switched to the
            // rendered display mode.
            if (SolidView != null)
            {
                SolidView.ActiveViewport.Name = "空间分区";
                SolidView.ActiveViewport.DisplayMode = DisplayModeDescription.GetDisplayMode(DisplayModeDescription.RenderedId);
            }
            // Matching on the short Name locks every layer called "Sketch" under any parent, so
            // sketch geometry cannot be edited while zoning.
            var skecthLayers = RhinoDoc.Layers.Where(x => x.Name == "Sketch");
            skecthLayers.ForEach(x => x.IsLocked = true);
            var view = RhinoDoc.Views.FirstOrDefault(x => x.ActiveViewport.Name == "图纸");
            // Leaving the documentation tab for zoning deletes the documentation objects outright,
            // whereas UpdateViewForSketch only hides them.
            if (view != null)
            {
                DelExistDocumentation();
                view.Close();
                // 关闭图纸页面后，其他视图恢复为原始大小
                RhinoDoc.Views.ForEach(view =>
                {
                    // Undoes the halving done in UpdateViewForDocumentation; for example a view
                    // cut to 300 pixels high goes back to 600.
                    view.Size = new Size(view.ClientRectangle.Width, view.ClientRectangle.Height * 2);
                });
            }
        }

        private void UpdateViewForSketch()
        {
            if (RhinoDoc == null) return;
            // The views are created lazily under a lock on the document the first time a tab needs
            // them.
            if (SketchView == null)
            {
                 lock(RhinoDoc)
                 {
                    InitView();
                }
            }
            var view = RhinoDoc.Views.FirstOrDefault(x => x.ActiveViewport.Name == "图纸");
            if (view != null)
            {
                // Only hides the Documentation layer in the sketch and solid viewports; the
                // objects stay in the document.
                HideDocumentation();
                view.Close();
                // 关闭图纸页面后，其他视图恢复为原始大小
                RhinoDoc.Views.ForEach(view =>
                {
                    view.Size = new Size(view.ClientRectangle.Width, view.ClientRectangle.Height * 2);
                });
            }
            // Coming back from zoning removes the zone objects, renames the shared viewport and
            // unlocks the Sketch layers locked by UpdateViewForZone.
            if (ZoneView != null)
            {
                DelZone();
                ZoneView.ActiveViewport.Name = _showSketch ? "草图_三维" : "实体";
                var skecthLayers = RhinoDoc.Layers.Where(x => x.Name == "Sketch");
                skecthLayers.ForEach(x => x.IsLocked = false);
            }

            RefreshSolidView();

        }

        private void HideDocumentation()
        {
            var layerIndex = RhinoDoc.Layers.FindByFullPath("Documentation", -1);
            if (layerIndex != -1)
            {
                var layer = RhinoDoc.Layers[layerIndex];
                // Visibility is set per viewport, so the layer can stay visible in other views
                // such as the sheet view.
                layer.SetPerViewportVisible(SolidView.ActiveViewportID, false);
                layer.SetPerViewportVisible(SketchView.ActiveViewportID, false);
            }
        }

        private RhinoView CreateViewForEditCladding()
        {
            // The new view is offset half a sketch-view width right and 100 pixels down; the
            // height divides before multiplying, so a 900 pixel high sketch view gives 600, and
            // 100 gives 66.
            var claddingEditView = RhinoDoc.Views.Add(
                "面层编辑",
                DefinedViewportProjection.Perspective,
                new Rectangle(
                    SketchView.ClientRectangle.X + SketchView.ClientRectangle.Width / 2,
                    SketchView.ClientRectangle.Y + 100,
                    SketchView.ClientRectangle.Width,
                    SketchView.ClientRectangle.Height / 3 * 2),
                true);

            var layers = RhinoDoc.Layers;
            // Every layer starts hidden in the new view; the floor display calls that follow
            // choose what reappears.
            layers.ForEach(x => x.SetPerViewportVisible(claddingEditView.ActiveViewportID, false));
            DisplaySolidFloors();
            DisplayCladdingFloors();
            SwitchFloor(this.CurrentTypicalFloor);
            return claddingEditView;
        }

        private RhinoView CreateViewForPolygonSection()
        {
            var polygonSectionEditView = RhinoDoc.Views.Add(
                "自定义多边形截面编辑",
                DefinedViewportProjection.Top,
                new Rectangle(
                    SketchView.ClientRectangle.X + SketchView.ClientRectangle.Width / 2,
                    SketchView.ClientRectangle.Y + 100,
                    SketchView.ClientRectangle.Width,
                    SketchView.ClientRectangle.Height / 3 * 2),
                true);

            var layers = RhinoDoc.Layers;
            // Unlike the cladding view, the layer named "默认值" stays visible here, so its objects
            // show in this top view.
            layers.Where(x => x.Name != "默认值").ForEach(x => x.SetPerViewportVisible(polygonSectionEditView.ActiveViewportID, false));
            DisplaySolidFloors();
            DisplayCladdingFloors();
            SwitchFloor(this.CurrentTypicalFloor);
            return polygonSectionEditView;

        }

        private void UpdateViewForDocumentation()
        {
            if (RhinoDoc == null) return;
            // Unlike UpdateViewForSketch, the null check is made inside the lock.
            lock (RhinoDoc)
            {
                if (SketchView == null)
                {
                    InitView();
                }
            }
            // If the sheet view is already open, the method stops here, so views are not halved
            // again and no second sheet view is added.
            if (ThirdView != null && ThirdView.ActiveViewport.Name == "图纸")
                return;
            if (ZoneView != null)
            {
                DelZone();
                ZoneView.ActiveViewport.Name = _showSketch ? "草图_三维" : "实体";
                var skecthLayers = RhinoDoc.Layers.Where(x => x.Name == "Sketch");
                skecthLayers.ForEach(x => x.IsLocked = false);
            }
            RefreshSolidView();
            int width = 0;
            // Each view is halved in height and the widths are summed, so the sheet view below can
            // span them; two views 800 and 600 wide give a sheet width of 1408 including the 8
            // added.
            RhinoDoc.Views.ForEach(view =>
            {
                view.Size = new Size(view.ClientRectangle.Width, view.ClientRectangle.Height / 2);
                width += view.ClientRectangle.Width;
            });
            // The sheet view is placed directly under the sketch view, reading the sketch view's
            // size after the resize loop.
            RhinoDoc.Views.Add(
                "图纸",
                DefinedViewportProjection.Top,
                new Rectangle(SketchView.ClientRectangle.X, SketchView.ClientRectangle.Y + SketchView.ClientRectangle.Height, width + 8, SketchView.ClientRectangle.Height),
                false);

            // Clears the modelling layers from the viewport held by ThirdView so that only sheet
            // content is shown there.
            HideShapesOnThirdView();

        }

        private void HideShapesOnThirdView()
        {
            HideShapesOnThirdView("Sketch");
            HideShapesOnThirdView("Solid");
            HideShapesOnThirdView("InnerCladding");
            HideShapesOnThirdView("OuterCladding");
            HideShapesOnThirdView("Facade");
            HideShapesOnThirdView("EditCladding");
            HideShapesOnThirdView("Documentation");
        }
        private void HideShapesOnThirdView(string module)
        {
            // Layers are matched by short Name, so every layer of that name under any discipline
            // or floor is hidden.
            var layers = RhinoDoc.Layers.Where(x => x.Name == module);
            layers.ForEach(layer => layer.SetPerViewportVisible(ThirdView.ActiveViewportID, false));
            return;
        }

        private void Navigations_DisplayStructureFloor(FloorData obj)
        {
            // IsStShow is three-state; DisplayFloor gives null, false and true different meanings.
            DisplayFloor(obj.Name, obj.IsStShow, Discipline.Structure);
        }

        private void DisplayFloor(string floorName, bool? display, Discipline discipline)
        {
            // The path is built from the enum member name, giving for example
            // "Structure::Sketch::" followed by the floor name.
            string path = $"{discipline}::Sketch::{floorName}";
            var index = RhinoDoc.Layers.FindByFullPath(path, -1);
            var layer = RhinoDoc.Layers.FindIndex(index);
            if (layer == null) return;
            var children = layer.GetChildren();
            // null unlocks the floor layer and shows its children, false unlocks it and hides
            // them, and true shows them but locks the layer against edits.
            if (display == null)
            {
                if (index != -1)
                {
                    layer.IsLocked = false;
                    PreSetLayerVisible(children, true);
                }
            }
            else if (display == false)
            {
                if (index != -1)
                {
                    layer.IsLocked = false;
                    PreSetLayerVisible(children, false);
                }
            }
            else if ((bool)display)
            {
                if (index != -1)
                {
                    layer.IsLocked = true;
                    PreSetLayerVisible(children, true);
                }
            }
            // Redraws whenever the floor layer exists, whichever branch ran.
            ReDrawAllViews();
        }

        private void PreSetLayerVisible(Layer[]? children, bool display)
        {
            // A floor layer with no sublayers needs no change.
            if (children == null || !children.Any()) return;
            children.ForEach(child =>
            {
                // A child shows in the sketch viewport only when requested and selected by
                // isSelected; the solid viewport also requires sketch mode, and the
                // non-short-circuit & evaluates isSelected every time.
                SetLayerVisible(child, display & isSelected(child.Name), SketchView.ActiveViewportID, true);
                SetLayerVisible(child, _showSketch & display & isSelected(child.Name), SolidView.ActiveViewportID, true);
            });
        }

        private void Navigations_DisplayArchitectureFloor(FloorData obj)
        {
            DisplayFloor(obj.Name, obj.IsAcShow, Discipline.Architecture);
        }


        private void FloorViewer_LoadFloorOver()
        {
            // The first floor load opens the socket connection instead of reloading; later loads
            // do a full reload.
            if (InitSocket)
            {
                Navigation_Reload();

            }
            else
            {
                InitClientSocketAsync();
            }
        }

        /// <summary>
        /// 软件内部使用的加载楼层函数
        /// </summary>
        private void Navigation_Reload()
        {
            // Opens the property panel using the GUID of its host type, then clears the workspace
            // and resets wall and sketch flags before Reload subscribers load the data again.
            var guid = typeof(PropertyPanelHost).GUID;
            Rhino.UI.Panels.OpenPanel(guid);
            Clear();
            LastWallCommitResult = true;
            IsInitSketchData = false;
            Reload?.Invoke();
        }

        public void RefreshSketch()
        {
            ShowSketchForSolidView();
        }

        private void PropertyWindow_OnFormatBrushBegin()
        {
            // Passes a snapshot array, so later changes to the selection do not reach the
            // handlers.
            OnFormatBrush?.Invoke(SelectedShapes.ToArray());
        }

        /// <summary>
        /// 复制到
        /// </summary>
        public event Action<IShapeInput[], FloorData[]> OnCopyToFloors;

        private void PropertyWindow_OnCopyToFloors(IEnumerable<FloorData> destinationFloors)
        {
            // An empty destination list is only logged, and no copy event is raised.
            if (!destinationFloors.Any())
            {
                Log.Information("请选择需要复制到的楼层");
                return;
            }

            OnCopyToFloors?.Invoke(SelectedShapes.ToArray(), destinationFloors.ToArray());
        }
       
        private void RhinoApp_KeyboardEvent(int key)
        {
            // The first key ever only starts the timer and is still forwarded; after that a key
            // within 500 ms of the previous one is dropped and restarts the timer, so keys at 0,
            // 300, 700 and 1300 ms fire at 0 and 1300 only.
            if (_lastTime == default(DateTime))
            {
                _lastTime = DateTime.Now;
            }
            else
            {
                if ((DateTime.Now - _lastTime).TotalMilliseconds < 500) //聚焦时有一定情况会重复触发，延迟0.5s
                {
                    _lastTime = DateTime.Now;
                    return;
                }
                else
                {
                    _lastTime = DateTime.Now;
                }
            }

            KeyEvent?.Invoke(key);

            // F5 is also sent to KeyEvent subscribers before the reload runs.
            if (key == (int)Keys.F5)
            {
                Navigation_Reload();
            }
               
        }

        private void MouseCallBack_MouseMove(System.Drawing.Point obj)
        {
            MouseMove?.Invoke(obj);
        }

        //定义一个事件处理程序
        private void Command_BeginCommand(object? sender, CommandEventArgs e)
        {
            // Each command starts with empty add and delete lists and with undo recording turned
            // off in its document.
            _isInCommand = true;
            _addObjects.Clear();
            _deleteObjects.Clear();
            e.Document.UndoRecordingEnabled = false;
            // 判断对象集合中是否存在禁止拖动的图形
            if (e.CommandEnglishName == "Drag" || e.CommandEnglishName == "Rotate" || e.CommandEnglishName == "Move")
            {
                // Finds the workspace shapes whose ids are in the current selection.
                var dragShapes = Shapes.Where(x => SelectedShapes.Any(s => s.Id == x.Id));
                if (dragShapes.Any(x => !x.CanDrag))
                {
                    Log.Information("选中图形存在不允许拖动的图形，无法完成拖动！");
                    // Sends Rhino's cancel macro when a command is running; _isTransforming is
                    // still set on the next line.
                    if (Command.InCommand())
                        RhinoApp.RunScript("!", false);
                }
                _isTransforming = true;
            }
            // Marks whether the command is one of the plugin's own listed commands.
            if (Commands.Contains(e.CommandEnglishName))
            {
                _isPeldatroCommand = true;
            }
            else
            {
                _isPeldatroCommand = false;
            }
            if (e.CommandEnglishName == "Delete")
            {
                _deleting = true;
            }
            if (e.CommandEnglishName == "Undo")
            {
                _addingShouldBeDeleted = true;
            }
            if (e.CommandEnglishName == "Redo")
            {
                // The redo stack is cleared before the redo proceeds, and the re-added objects are
                // flagged the same way as for Undo.
                e.Document.ClearRedoRecords(); //用于清理redo栈
                _addingShouldBeDeleted = true;
            }

        }

        /// <summary>
        /// 更新图纸
        /// </summary>
        /// <param name="drawings"></param>
        /// <param name="transform"></param>
        private async void MoveDrawing(IEnumerable<DrawingOutputDTO> drawings, Transform transform)
        {
            Dictionary<long, MoveDrawingsReqDTO> sheetMap = new Dictionary<long, MoveDrawingsReqDTO> ();
            foreach (var drawing in drawings)
            {
                // Takes the bounding box of all non-null segment geometry; Corner(true, false,
                // true) picks minimum X, maximum Y and minimum Z, the upper left corner in plan.
                var boudingBox = drawing.Segments.Select(x => x.Geometry).Where(x => x != null).GetBoundingBox();
                Point3d newPoint = new Point3d(boudingBox.Corner(true, false, true));
                newPoint.Transform(transform);
                // 视口只是个多段线点位，这里根据新的点位来定位图纸
                var sheets = Shapes.OfType<SheetOutputDTO>();
                // The first sheet whose outer border strictly contains the moved corner receives
                // the drawing; drawings outside every sheet are not sent.
                var sheet = sheets.FirstOrDefault(x => x.OuterBorder.Contains(newPoint) == PointContainment.Inside);
                if (sheet != null)
                {
                    Point3d leftUpCorner = sheet.OuterBorder.Corner(3);
                    DrawingMoveDTO drawingMoveDTO = new DrawingMoveDTO();
                    drawingMoveDTO.Id = drawing.Id;
                    // The position is stored relative to corner 3 of the border; a point at (120,
                    // 80) with the corner at (100, 200) gives (20, -120).
                    drawingMoveDTO.CoordinateInSheet = new Rhino.Geometry.Point2d(newPoint.X -
                        leftUpCorner.X, newPoint.Y - leftUpCorner.Y);
                    // Moves are grouped by sheet id so each sheet gets one request carrying all of
                    // its drawings.
                    if (!sheetMap.ContainsKey(sheet.Id))
                    {
                        MoveDrawingsReqDTO moveDrawingInputDTO = new MoveDrawingsReqDTO();
                        moveDrawingInputDTO.SheetId = sheet.Id;
                        moveDrawingInputDTO.DrawingMoves = new List<DrawingMoveDTO>();
                        moveDrawingInputDTO.DrawingMoves.Add(drawingMoveDTO);
                        sheetMap.Add(sheet.Id, moveDrawingInputDTO);
                    }
                    else
                    {
                        sheetMap[sheet.Id].DrawingMoves.Add(drawingMoveDTO);
                    }
                }
               
                
            }
            // The requests run one after another; an exception stops the remaining ones and is
            // only logged.
            try
            {
                foreach (var move in sheetMap)
                {
                    await PeldatroClientCommunication.HttpPutAsync($"/documentation/sheetset/movedrawings", move.Value);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex.ToSafeString());
            }
           



        }

        private void RhinoDoc_BeforeTransformObjects(object? sender, RhinoTransformObjectsEventArgs e)
        {
            // Rhino object ids not in RhinoObjectMap become 0, and Distinct collapses objects that
            // belong to the same shape.
            var transformShapeIds = e.Objects.Select(x =>
            {
                if (RhinoObjectMap.ContainsKey(x.Id))
                {
                    return RhinoObjectMap[x.Id];
                }
                else
                    return 0L;
            }).Distinct().ToArray();
            if (transformShapeIds.Any())
            {
                // The call is not awaited, so this handler returns before the async work finishes.
                DealTransformObjects(transformShapeIds, e.Transform, e.ObjectsWillBeCopied);

            }
        }


        private async void DealTransformObjects(IEnumerable<long> transformShapeIds, Transform transform, bool copy)
        {
            // Drops the 0 placeholders produced for unmapped Rhino objects.
            transformShapeIds = transformShapeIds.Distinct().Where(x => x != 0);
            var transformShapes = Shapes.Where(x => transformShapeIds.Contains(x.Id)).ToArray();
            // The last argument is true when no Drag, Rotate or Move command set _isTransforming.
            TransformObjects?.Invoke(transformShapes, copy, transform, !_isTransforming);
            var drawings = transformShapes.OfType<DrawingOutputDTO>();
            if (drawings.Any())
            {
                // Not awaited: the sheet update runs in the background while the transform goes
                // on.
                MoveDrawing(drawings, transform);
            }
            // 渲染相机
            var cameras = transformShapes.OfType<DrawingCameraOutputDTO>();
            if (cameras.Any())
            {
                 MoveCamera(cameras, transform);
            }

            if (transformShapeIds.Any())
            {
                // Objects Rhino adds during this transform are flagged, as for Undo and Redo.
                _addingShouldBeDeleted = true;
            }
            if (copy == false)
            {
                // For a move, shapes flagged MoveInLocal have their segments transformed in memory
                // and are then rebuilt through NewShapesAsync; copies skip this.
                var moveShapes = transformShapes.Where(x => x.MoveInLocal).ToArray();
                moveShapes.ForEach(x => x.Segments.ForEach(s => s.Transform(transform)));

                await NewShapesAsync(moveShapes);
            }

        }

        private async void MoveCamera(IEnumerable<DrawingCameraOutputDTO> cameras, Transform transform)
        {
            try
            {
                foreach (var camera in cameras)
                {
                    // The boundary is transformed first, so the shape input read next reflects the
                    // new position.
                    camera.Boundary = camera.Boundary.Rectangle3dTransform(transform);
                    // Both casts are tried on each camera, and Build runs with no property name or
                    // value before the PUT.
                    var input = camera.GetShapeInput() as HorizontalCameraInputDTO;
                    if (input != null)
                    {
                        DrawingCamera.HorizontalCameraObject horizontalCameraObject = new DrawingCamera.HorizontalCameraObject();
                        horizontalCameraObject.Build(input, null, null);

                        await Peldatro.Common.PeldatroClientCommunication.HttpPutAsync("/documentation/sheetset/horizontalcamera/update", input);
                    }

                    var verticalInput = camera.GetShapeInput() as VerticalCameraInputDTO;
                    if (verticalInput != null)
                    {
                        DrawingCamera.VerticalCameraObject verticalCameraObject = new DrawingCamera.VerticalCameraObject();
                        verticalCameraObject.Build(verticalInput, null, null);
                        await Peldatro.Common.PeldatroClientCommunication.HttpPutAsync("/documentation/sheetset/verticalcamera/update", verticalInput);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToSafeString());
            }
           
        }

        /// <summary>
        /// Each input is looked up in obj for the property name and value to apply; a missing key
        /// throws, and the exception is logged like a failed request.
        /// </summary>
        private async Task UpdateCameraAsync(IEnumerable<DrawingCameraInputDTO> drawingCameraInputs, Dictionary<IPropertyWindow, (string, object)> obj)
        {
            try { 
            foreach (var data in drawingCameraInputs)
            {
                var input = data as HorizontalCameraInputDTO;
                if (input != null)
                {
                    DrawingCamera.HorizontalCameraObject horizontalCameraObject = new DrawingCamera.HorizontalCameraObject();
                    horizontalCameraObject.Build(input,obj[data].Item1, obj[data].Item2);
                    await Peldatro.Common.PeldatroClientCommunication.HttpPutAsync("/documentation/sheetset/horizontalcamera/update", input);
                }

                var input1 = data as VerticalCameraInputDTO;
                if (input1 != null)
                {
                    DrawingCamera.VerticalCameraObject verticalCameraObject = new DrawingCamera.VerticalCameraObject();
                    verticalCameraObject.Build(input1,obj[data].Item1, obj[data].Item2);
                    await Peldatro.Common.PeldatroClientCommunication.HttpPutAsync("/documentation/sheetset/verticalcamera/update", input1);
                }
            }

            


            // DrawingChange is raised only when there were inputs and every request completed
            // without throwing.
            if (drawingCameraInputs.Any())
            {
                Events.DrawingChange();
            }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
    }
}

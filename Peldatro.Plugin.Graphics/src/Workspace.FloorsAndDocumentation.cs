/*
 * Builds edit-mode side and slide openings and draws them, and handles the navigation panel's
 * events for building, floor, camera, selection and documentation changes. Floor and rails
 * visibility is set per layer through SetSolidLayerVisible, matched by layer name or by paths
 * under "Architecture::Solid" and "Documentation". Selection and highlighting go from a shape id
 * to its Rhino objects through RenderObjectMap. Documentation subsets live as child layers of
 * "Documentation", named after the subset type. Toggling one shows it if its layer already exists
 * and otherwise rebuilds it from its sheets, drawings and cameras. Most handlers end with
 * ReDrawAllViews so all views show the new layer state.
 */
using Peldatro.Zoning.Application.Contracts.DTOs;
using Peldatro.Abstract;
using Peldatro.Documentation.Application.Contracts;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Geometry;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.UI.UserControls;
using Mapster;
using MessagePack;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.UI;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Peldatro.Plugin.Graphics
{
    /// <summary>
    /// Workspace of current Peldatro to manage Sketch and Solid.
    /// </summary>
    public partial class Workspace
    {
        /// <summary>
        /// Copies the input's fields into a new output DTO and makes one black segment on the
        /// edit-open layer for each geometry. It appends the result to the side opens of the shape
        /// being edited, then draws it. EditCladdingShape.Shape must be an OpeningFrameOutputDTO
        /// whose SideOpens list exists, or the Add call throws.
        /// </summary>
        public async Task CreateEditSideOpensAsync(SideOpenInputDTO sideOpenInputDTO)
        {
            SideOpenOutputDTO sideOpenOutputDTO = new SideOpenOutputDTO() { Id = sideOpenInputDTO.Id, Segments = new List<Segment>() };
            sideOpenOutputDTO.MarkLine = sideOpenInputDTO.MarkLine;
            sideOpenOutputDTO.OpenLeafIndex = sideOpenInputDTO.OpenLeafIndex;
            sideOpenOutputDTO.OpeningFrameId = sideOpenInputDTO.OpeningFrameId;
            sideOpenOutputDTO.Direction = sideOpenInputDTO.Direction;
            sideOpenOutputDTO.HingeAxisIndex = sideOpenInputDTO.HingeAxisIndex;
            sideOpenOutputDTO.DirectionArrow = sideOpenInputDTO.DirectionArrow;
            // LINQ Union yields mark lines first, then direction arrows, and drops items the
            // default equality comparer sees as equal, so a geometry listed in both gives one
            // segment.
            var geometries = sideOpenInputDTO.MarkLine.Union<GeometryBase>(sideOpenInputDTO.DirectionArrow);
            foreach (var geometry in geometries)
            {
                sideOpenOutputDTO.Segments.Add(new Segment() { Geometry = geometry, Color = System.Drawing.Color.Black, PlotColor = System.Drawing.Color.Black, Layers = new List<string>() { _editOpenLayerName } });
            }
            (EditCladdingShape.Shape as OpeningFrameOutputDTO).SideOpens.Add(sideOpenOutputDTO);
            await DrawAsync(sideOpenOutputDTO, true);
        }
        /// <summary>
        /// Works like the side-open version, but slide opens have no hinge axis or direction arrow,
        /// so segments come from the mark lines alone. The shape being edited must again be an
        /// OpeningFrameOutputDTO with SlideOpens set.
        /// </summary>
        public async Task CreateEditSlideOpensAsync(SlideOpenInputDTO slideOpenInputDTO)
        {
            SlideOpenOutputDTO slideOpenOutputDTO = new SlideOpenOutputDTO() { Id = slideOpenInputDTO.Id, Segments = new List<Segment>() };
            slideOpenOutputDTO.OpeningFrameId = slideOpenInputDTO.OpeningFrameId;
            slideOpenOutputDTO.OpenLeafIndex = slideOpenInputDTO.OpenLeafIndex;
            slideOpenOutputDTO.Direction = slideOpenInputDTO.Direction;
            slideOpenOutputDTO.MarkLine = slideOpenInputDTO.MarkLine;
            var geometries = slideOpenInputDTO.MarkLine;
            foreach (var geometry in geometries)
            {
                slideOpenOutputDTO.Segments.Add(new Segment() { Geometry = geometry, Color = System.Drawing.Color.Black, PlotColor = System.Drawing.Color.Black, Layers = new List<string>() { _editOpenLayerName } });
            }
            (EditCladdingShape.Shape as OpeningFrameOutputDTO).SlideOpens.Add(slideOpenOutputDTO);
            await DrawAsync(slideOpenOutputDTO, true);
        }

        /// <summary>
        /// Tells the sketch server first and then the solid server about the building switch,
        /// awaiting each. A socket that is null or disconnected is skipped, so the reload still
        /// runs when neither server is reachable.
        /// </summary>
        private async void LoadProjects_OnLoaded(long currBuildingId, long switchBuildingId)
        {
            if (_sketchSocket != null && _sketchSocket.IsConnected)
            {
                await _sketchSocket.InvokeCoreAsync("SwitchBuildingAsync", new object[] { currBuildingId, switchBuildingId }, default);
            }
            if (_solidSocket != null && _solidSocket.IsConnected)
            {
                await _solidSocket.InvokeCoreAsync("SwitchBuildingAsync", new object[] { currBuildingId, switchBuildingId }, default);
            }
            //向后端拉取数据。
            Navigation_Reload();
        }

        /// <summary>
        /// Stores the checked solid index, then recomputes visibility for cladding layers before
        /// solid layers and redraws all views once.
        /// </summary>
        private void Navigations_OnSolidFloorChecked(int index)
        {
            _currentSolidCheck = index;
            DisplayCladdingFloors();
            DisplaySolidFloors();
            ReDrawAllViews();
        }

        /// <summary>
        /// Acts only while the "Rails" node under the "附属构件" type node is selected. Under each
        /// child of "Architecture::Solid", sublayers named "SolidRailing" or "Louvers" take the
        /// visibility that IsFloorVisible gives for that child's name. Nothing changes when the
        /// node is not selected or the Solid layer is missing.
        /// </summary>
        private void Navigations_OnRailsModeChecked()
        {
            var rails = Navigations.Instance.SolidTypeNodes.First(x => x.NodeName == "附属构件").Nodes.ToList().Find(x => x.EnglishName == "Rails");
            if (rails.IsSelected)
            {
                // The second argument is the value FindByFullPath returns when no layer has that
                // path, which is why -1 is tested below.
                var solidIndex = RhinoDoc.Layers.FindByFullPath("Architecture::Solid", -1);

                if (solidIndex != -1)
                {
                    var childs = RhinoDoc.Layers.FindIndex(solidIndex).GetChildren()?.ToList() ?? new List<Layer>();
                    childs.ForEach(layer =>
                    {
                        var sublayers = layer.GetChildren()?.ToList();
                        if (sublayers != null)
                        {
                            var layers = sublayers.Where(x => x.Name == "SolidRailing" || x.Name == "Louvers").ToList();
                            if (layers != null)
                            {
                                layers.ForEach(x =>
                                {
                                    SetSolidLayerVisible(x, IsFloorVisible(layer.Name), true);
                                });
                            }
                        }
                    });
                    ReDrawAllViews();
                }
            }
        }


        /// <summary>
        /// Does nothing until the solid view exists. The order is sketch refresh, cladding and
        /// solid visibility, zoom to extents, then a switch to the current typical floor, so the
        /// floor switch acts on the refreshed layers.
        /// </summary>
        private void RefreshView()
        {
            if (SolidView != null)
            {
                RefreshSketch();
                DisplayCladdingFloors();
                DisplaySolidFloors();
                SolidView.ActiveViewport.ZoomExtents();
                SwitchFloor(CurrentTypicalFloor);
                ReDrawAllViews();
            }
        }

        /// <summary>
        /// 获取需要显示的图个物理楼层名（图号与物理楼层名相同，所以取其中一个值）
        /// </summary>
        /// <param name="floorData"></param>
        /// <returns></returns>
        private string[] GetDisplayPhysicalFloorNames(FloorData floorData)
        {
            // Only the first physical floor's name is returned, as a one-element array; an empty
            // PhysicalFloors makes First throw.
            return new string[] { floorData.PhysicalFloors.First().Name };
        }

        /// <summary>
        /// Is Sketch use another function to manage visible property
        /// </summary>
        private void DisplayCladdingFloors()
        {
            if (RhinoDoc == null)
                return;

            // Starts empty and is reassigned in every branch below, so the initial value is never
            // iterated.
            IEnumerable<Layer> layers = new List<Layer>();
            //inner cladding
            if (IsVisible("InnerCladding") && !_showSketch)
            {
                layers = RhinoDoc.Layers.Where(x => x.Name == "InnerCladding");
                layers.ForEach(layer =>
                {
                    SetSolidLayerVisible(layer, true, false);
                });
            }
            else
            {
                layers = RhinoDoc.Layers.Where(x => x.Name == "InnerCladding");
                layers.ForEach(layer =>
                {
                    SetSolidLayerVisible(layer, false, false);
                });
            }
            //outer architectural cladding
            if (IsVisible("OuterCladding") && !_showSketch)
            {
                layers = RhinoDoc.Layers.Where(x => x.Name == "OuterCladding");
                layers.ForEach(layer =>
                {
                    SetSolidLayerVisible(layer, true, false);
                });
            }
            else
            {
                layers = RhinoDoc.Layers.Where(x => x.Name == "OuterCladding");
                layers.ForEach(layer =>
                {
                    SetSolidLayerVisible(layer, false, false);
                });
            }

            //facade
            var isFacadeVisible = IsVisible("Facade") && !_showSketch;
            if (isFacadeVisible)
            {
                layers = RhinoDoc.Layers.Where(x => x.Name == "Facade");
                layers.ForEach(layer =>
                {
                    SetSolidLayerVisible(layer, true, false);
                });
            }
            else
            {
                layers = RhinoDoc.Layers.Where(x => x.Name == "Facade");
                layers.ForEach(layer =>
                {
                    SetSolidLayerVisible(layer, false, false);
                });
            }
        }

        /// <summary>
        /// Every layer named "Solid" is hidden in sketch mode and shown otherwise. The third
        /// argument here is true, where the cladding pass passes false.
        /// </summary>
        private void DisplaySolidFloors()
        {
            if (RhinoDoc == null)
                return;

            var solid = RhinoDoc.Layers.Where(x => x.Name == "Solid");
            if (_showSketch)
            {
                solid.ForEach(layer =>
                {
                    SetSolidLayerVisible(layer, false, true);
                });
            }
            else
            {
                solid.ForEach(layer =>
                {
                    SetSolidLayerVisible(layer, true, true);
                });
            }
        }

        /// <summary>
        /// Of the floors the drawing covers, the one with the lowest elevation becomes current in
        /// the navigation panel. The vertical camera then gets the drawing id and the total height
        /// of all those floors. When none of the ids match a floor, nothing happens.
        /// </summary>
        private void Navigations_OnSetVerticalCamera(DrawingDTO drawing)
        {
            //定位到立面图图层内的第一个图框
            if (drawing.TypicalFloorIds.Count >= 1)
            {
                var floor = Navigations.Floorlist.Where(x => drawing.TypicalFloorIds.Contains(x.Id)).OrderBy(x => x.Elevation).FirstOrDefault();
                if (floor != null)
                {
                    Navigations.SwitchFloor(floor);
                    var vertical = new DrawingCamera.VerticalCameraObject();
                    vertical.SetDrawingId(drawing.Id);
                    // The height is the sum of the physical floor heights across all the drawing's
                    // floors.
                    vertical.SetHeight(GetFloorsHeight(Navigations.Floorlist.Where(x => drawing.TypicalFloorIds.Contains(x.Id))));
                    vertical.ExcuteCommand(RhinoDoc);
                }
            }
        }
        /// <summary>
        /// Adds every physical floor of every given floor; for example, floors with physical
        /// heights 3000 and 3000 plus one floor of 4000 give 10000.
        /// </summary>
        private int GetFloorsHeight(IEnumerable<FloorData> floorDatas)
        {
            return floorDatas.SelectMany(x => x.PhysicalFloors).Sum(x => x.Height);
        }

        /// <summary>
        /// Runs only for drawings tied to exactly one typical floor; drawings with zero or several
        /// floors leave the view unchanged. Unlike the vertical case, the floor is switched through
        /// this workspace's SwitchFloor.
        /// </summary>
        private void Navigations_OnSetHorizontalCamera(DrawingDTO drawing)
        {
            if (drawing.TypicalFloorIds.Count == 1)
            {
                //定位图层
                var floorId = drawing.TypicalFloorIds[0];
                var floor = Navigations.Floorlist.FirstOrDefault(x => x.Id == floorId);
                if (floor != null)
                {
                    SwitchFloor(floor);
                    var horizontal = new DrawingCamera.HorizontalCameraObject();
                    horizontal.SetDrawingId(drawing.Id);
                    horizontal.ExcuteCommand(RhinoDoc);
                }
            }
        }


        /// <summary>
        /// Deselects the previously selected shape, selects the new one and remembers its id, with
        /// 0 meaning none. The property panel is opened and filled on Rhino's UI thread. The
        /// shape's input must implement IPropertyWindow and is marked as drawn before it is shown.
        /// </summary>
        private void Navigations_SelectDocumentationShape(IShapeOutput shapeOutput)
        {

            if (_lastSelectShapeId != 0)
            {
                SelectPeldatroShape(_lastSelectShapeId, false);
            }
            SelectPeldatroShape(shapeOutput.Id, true);
            _lastSelectShapeId = shapeOutput.Id;
            RhinoApp.InvokeOnUiThread(new Action(() =>
            {
                //打开属性面板
                var guid = typeof(Peldatro.Plugin.Graphics.Views.PropertyPanelHost).GUID;
                Rhino.UI.Panels.OpenPanel(guid);
                //配置展示属性
                var propertyWindow = shapeOutput.GetShapeInput() as IPropertyWindow;
                propertyWindow.IsDrawn = true;
                Peldatro.Sketch.UI.UserControls.PropertyWindow.SetOrigins(propertyWindow);
            }));
            ReDrawAllViews();
        }

        /// <summary>
        /// Selects or deselects every Rhino object mapped to the shape id; an unmapped id does
        /// nothing, and any exception is swallowed.
        /// </summary>
        private void SelectPeldatroShape(long shapeId, bool selectStatus)
        {
            try
            {
                if (RenderObjectMap.ContainsKey(shapeId))
                {
                    var rhinoObjects = RenderObjectMap[shapeId];
                    RhinoDoc.Objects.Select(rhinoObjects.Select(x => x.Id), selectStatus);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Unmapped ids add no objects, so the call still selects whatever the other ids map to. It
        /// also resets _isSketchOBJ to false after the selection.
        /// </summary>
        private void SelectPeldatroShape(long[] shapeIds, bool selectStatus)
        {
            try
            {
                var rhinoObjects = shapeIds.SelectMany(x => RenderObjectMap.ContainsKey(x) ? RenderObjectMap[x] : new List<RhinoObject>()).ToList();
                RhinoDoc.Objects.Select(rhinoObjects.Select(x => x.Id), selectStatus);
                _isSketchOBJ = false; // 开关关闭
            }
            catch
            {

            }
        }
        /// <summary>
        /// Sets the highlight on every Rhino object mapped to the shape and redraws, but only when
        /// the id is mapped; exceptions are swallowed.
        /// </summary>
        public void HighlightPeldatroShape(long shapeId, bool highlightStatus)
        {
            try
            {
                if (RenderObjectMap.ContainsKey(shapeId))
                {
                    var rhinoObjects = RenderObjectMap[shapeId];
                    rhinoObjects.ForEach(r => r.Highlight(highlightStatus));
                    ReDrawAllViews();
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Clears the property window before the documentation layers and their objects are
        /// deleted.
        /// </summary>
        private void Navigations_DelDocumentation()
        {
            Peldatro.Sketch.UI.UserControls.PropertyWindow.Clear();
            DelExistDocumentation();
        }

        /// <summary>
        /// A subset counts as already drawn when "Documentation" has a child layer whose name
        /// equals the subset type's string form. In that case the panel is refreshed and only that
        /// child is made visible in the third view, with its camera layers handled by
        /// SetDrawingCamera. In every other case the subset is rebuilt through
        /// Navigations_ShowSubSet.
        /// </summary>
        private void Navigations_ToggleSubSet(SheetSubSetDTO obj)
        {
            //1.父层 Documentation 是否存在数据
            int docLayerIndex = RhinoDoc.Layers.FindByFullPath("Documentation", -1);
            if (docLayerIndex != -1)
            {
                var docLayer = RhinoDoc.Layers[docLayerIndex];
                var children = docLayer.GetChildren();
                // Without child layers there is nothing to toggle. In this case the subset is
                // drawn anew.
                if (children == null || !children.Any())
                {
                    Navigations_ShowSubSet(obj);
                    return;
                }
                var names = children.Select(x => x.Name).ToList();
                var type = obj.Type.ToString();
                if (names.Contains(type))
                {
                    //1.打开属性面板
                    RhinoApp.InvokeOnUiThread(new Action(() =>
                    {
                        var guid = typeof(Peldatro.Plugin.Graphics.Views.PropertyPanelHost).GUID;
                        Rhino.UI.Panels.OpenPanel(guid);
                        //配置展示属性
                        var subset = obj.GetInputDTO();
                        subset.IsDrawn = true;
                        Peldatro.Sketch.UI.UserControls.PropertyWindow.SetOrigins(subset);
                    }));

                    children.ForEach(child =>
                    {
                        child.SetPerViewportVisible(ThirdView.ActiveViewportID, child.Name == type);
                        SetDrawingCamera(child, child.Name == type);
                    });
                    ThirdView.ActiveViewport.ZoomExtents();
                    ReDrawAllViews();
                }
                else
                {
                    Navigations_ShowSubSet(obj);
                }
            }
            else
            {
                Navigations_ShowSubSet(obj);
            }
        }

        /// <summary>
        /// For each sublayer of the given subset layer, "DrawingCamera" is shown in the solid and
        /// sketch views and every other sublayer in the third view. With isVisible false, all of
        /// them are hidden in all three views. For example, with isVisible true a "DrawingCamera"
        /// layer gets third false, solid true and sketch true.
        /// </summary>
        private void SetDrawingCamera(Layer child, bool isVisible)
        {
            var layers = child.GetChildren();
            if (layers == null || !layers.Any())
            {
                return;
            }
            layers.ForEach(layer =>
            {
                layer.SetPerViewportVisible(ThirdView.ActiveViewportID, isVisible && !(layer.Name == "DrawingCamera"));
                layer.SetPerViewportVisible(SolidView.ActiveViewportID, isVisible && layer.Name == "DrawingCamera");
                layer.SetPerViewportVisible(SketchView.ActiveViewportID, isVisible && layer.Name == "DrawingCamera");
            });
        }

        /// <summary>
        /// Each drawing's output DTO goes to NewShapesAsync, followed by its camera's when one is
        /// set. The calls are not awaited.
        /// </summary>
        private void Navigations_UpdateDrawings(List<DrawingDTO> obj)
        {
            foreach (var drawing in obj)
            {
                NewShapesAsync(drawing.GetOutputDTO());
                if (drawing.Camera != null)
                {
                    NewShapesAsync(drawing.Camera.GetOutputDTO());
                }
            }
        }

        /// <summary>
        /// Rebuilds a subset from scratch. The panel is opened on the UI thread, and any existing
        /// "Documentation::&lt;type&gt;" layer is removed with all its objects. The remaining
        /// sibling subsets are hidden. Sheets are then drawn before drawings and their cameras, and
        /// the third view zooms to extents.
        /// </summary>
        private void Navigations_ShowSubSet(SheetSubSetDTO obj)
        {
            RhinoApp.InvokeOnUiThread(new Action(() =>
            {
                //打开属性面板
                var guid = typeof(Peldatro.Plugin.Graphics.Views.PropertyPanelHost).GUID;
                Rhino.UI.Panels.OpenPanel(guid);
                //配置展示属性
                var subset = obj.GetInputDTO();
                subset.IsDrawn = true;
                Peldatro.Sketch.UI.UserControls.PropertyWindow.SetOrigins(subset);
            }));


            // The layer name is the subset type's string form, the same key
            // Navigations_ToggleSubSet matches against child names.
            int childLayerIndex = RhinoDoc.Layers.FindByFullPath($"Documentation::{obj.Type.ToString()}", -1);
            if (childLayerIndex != -1)
            {
                var childLayer = RhinoDoc.Layers[childLayerIndex];
                DelObjectsByLayer(childLayer);
                RhinoDoc.Layers.Delete(childLayer);
            }

            // Hides the other subsets that are still present so only the newly drawn one shows in
            // the third view.
            int docLayerIndex = RhinoDoc.Layers.FindByFullPath("Documentation", -1);
            if (docLayerIndex != -1)
            {
                var docLayer = RhinoDoc.Layers[docLayerIndex];
                var children = docLayer.GetChildren();
                if (children != null && children.Any())
                {
                    children.ForEach(child =>
                    {
                        child.SetPerViewportVisible(ThirdView.ActiveViewportID, false);
                        SetDrawingCamera(child, false);
                    });
                }
            }

            //取sheets => 保存数据=> 绘制
            foreach (var shet in obj.Sheets)
            {
                NewShapesAsync(shet.GetOutputDTO());
            }
            foreach (var drawing in obj.Drawings)
            {
                NewShapesAsync(drawing.GetOutputDTO());
                if (drawing.Camera != null)
                {
                    NewShapesAsync(drawing.Camera.GetOutputDTO());
                }
            }
            ThirdView.ActiveViewport.ZoomExtents();
        }

        /// <summary>
        /// Removes the whole "Documentation" tree, both objects and layers. On "Sketch::Camera"
        /// only the objects are deleted and the layer itself is kept, then all views redraw.
        /// </summary>
        private void DelExistDocumentation()
        {
            int docLayerIndex = RhinoDoc.Layers.FindByFullPath("Documentation", -1);
            if (docLayerIndex != -1)
            {
                var docLayer = RhinoDoc.Layers[docLayerIndex];
                DelObjectsByLayer(docLayer);
                RhinoDoc.Layers.Delete(docLayer);
            }

            docLayerIndex = RhinoDoc.Layers.FindByFullPath("Sketch::Camera", -1);
            if (docLayerIndex != -1)
            {
                var docLayer = RhinoDoc.Layers[docLayerIndex];
                DelObjectsByLayer(docLayer);
            }
            ReDrawAllViews();
        }

        /// <summary>
        /// Deletes objects layer by layer, recursing into child layers, so nested objects are gone
        /// before the caller deletes the top layer. The LayerMap entry keyed by the layer's full
        /// path is removed only when that layer held objects; empty layers keep theirs.
        /// </summary>
        private void DelObjectsByLayer(Layer layer)
        {
            var objects = RhinoDoc.Objects.FindByLayer(layer);
            if (objects != null && objects.Any())
            {
                LayerMap.Remove(layer.FullPath);
                RhinoDoc.Objects.Delete(objects.Select(x => x.Id), true);
            }
            var children = layer.GetChildren();
            if (children != null && children.Any())
            {
                foreach (var item in children)
                {
                    DelObjectsByLayer(item);
                }
            }
        }

        /// <summary>
        /// Fills the layout dialog with the sheet set and the chosen subset index and opens it
        /// modally. Its top-left corner is placed at the point GetViewCenter returns, and
        /// ShowDialog blocks until it closes.
        /// </summary>
        private void Navigations_LayoutDrawingDialogEvent(SheetSetDTO sheetSetDTO,int subSetIndex)
        {
            UI.UserControls.LayoutDrawing layoutDrawing = new UI.UserControls.LayoutDrawing();
            layoutDrawing.InitData(sheetSetDTO, subSetIndex);
            var point = GetViewCenter();
            layoutDrawing.Left = point.X;
            layoutDrawing.Top = point.Y;
            layoutDrawing.ShowDialog();

        }
    }
}

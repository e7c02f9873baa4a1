/*
 * Handles Rhino document events for the workspace and keeps the plugin's shape selection, views,
 * layers and display setup in step with the Rhino document. The select and deselect handlers look
 * up each Rhino object's id in RhinoObjectMap to find its shape id, update SelectedShapes and the
 * side lists of sub-geometries and unmapped objects, then open editor panels and raise ShapeSelect
 * or ShapeDeSelect. InitUi runs when the active document changes: it opens panels, raises
 * DocumentChanged, sets up views once while SketchView is null, and loads hatch patterns. Flags
 * such as _initUi, _isTransforming and _deleting are shared between the handlers and stop them
 * from reacting during the workspace's own operations. The layer and plane helpers change
 * visibility and colours and set the construction plane, and the facade handlers send facade
 * versions to the server.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Render;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Common.Json;
using Peldatro.Abstract.Enum;
using Rhino.Input.Custom;
using Rhino.Input;
using Peldatro.Plugin.UI.UserControls;
using Rhino.UI;
using Peldatro.Plugin.Graphics.Views;
using Rhino.Geometry.Intersect;
using Peldatro.Sketch.UI.UserControls;
using Mapster;
using Peldatro.Geometry;
using Newtonsoft.Json;
using Rhino.Display;
using Polyline = Rhino.Geometry.Polyline;
using Line = Rhino.Geometry.Line;
using Curve = Rhino.Geometry.Curve;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using View = Rhino.Display.RhinoView;
using System.Collections;
using Newtonsoft.Json.Linq;
using HatchPattern = Rhino.DocObjects.HatchPattern;
using InnerCladdingInputDTO = Peldatro.Solid.Application.Contracts.Dtos.Cladding.InnerCladdingInputDTO;
using FacadeInputDTO = Peldatro.Solid.Application.Contracts.Dtos.Cladding.FacadeInputDTO;
using FacadeOutputDTO = Peldatro.Solid.Application.Contracts.Dtos.Cladding.FacadeOutputDTO;
using Peldatro.Solid.Application.Contracts.Dtos.Cladding;

namespace Peldatro.Plugin.Graphics
{
    public partial class Workspace
    {
        #region 自定义事件

        public event Action<IShapeOutput> OnDelete;

        public event Action<IShapeOutput> OnDraw;

        public event Action OnZooming;

        public event Action<string> OnReceivedFromCAD;
        public event Action<IShapeInput[]> DeleteSideOpen;
        public event Action<IShapeInput[]> DeleteSlideOpen;
        public event Action<IShapeInput[]> OnDeletingShapes;

        public event Action<IShapeInput[]> OnFormatBrush;

        public event Action Reload;

        /// <summary>
        /// Raised by InitUi with the current document after the panels are opened and before the
        /// views and hatch patterns are set up.
        /// </summary>
        public event Action<RhinoDoc> DocumentChanged;

        public event Action<(IShapeInput, Point)> ShapeDoubleClick;

        public event Action<Point> RightMouseDown;

        public event Action<Point> RightMouseUp;

        public event Action<IShapeInput> SingleShapeSelect;

        /// <summary>
        /// Raised by the select handler with a snapshot of every selected shape, including ones
        /// selected earlier, once the event adds a new property-window shape.
        /// </summary>
        public event Action<IShapeInput[]> ShapeSelect;

        /// <summary>
        /// The deselect handler raises this with the shapes of the deselected objects it found and
        /// always passes false as the flag.
        /// </summary>
        public event Action<IShapeOutput[], bool> ShapeDeSelect;

        public event Action<Point> MouseMove;

        public event Action<int> KeyEvent;

        public event Action<Dictionary<IShapeInput, (string, object)>> UpdateInputs;

        public event Action<IShapeInput, IEnumerable<GeometryBase>> DeleteSubGeometries;

        public event Action SkectchConnected;

        public event Action<IShapeOutput[], bool, Transform, bool> TransformObjects;

        public event Action<GripObject[], long[], Transform> OnStretchShapes;

        public event Action RefreshSolidData;

        public event Action<WallOutputDto, WallOutputDto> OnWallChanged;

        #endregion
        /// <summary>
        /// Does nothing while _isTransforming or _isSketchOBJ is set. For each selected object,
        /// geometry that is not a hatch or text goes into _selectedSubGeometries. Objects found in
        /// RhinoObjectMap add their shape input to SelectedShapes once. Other objects go to
        /// _selectRhinoObjects. flag becomes true only when this event adds a new shape that
        /// implements IPropertyWindow. Reselecting a shape that is already in SelectedShapes leaves
        /// flag false, so no panel opens and ShapeSelect is not raised.
        /// </summary>
        private void RhinoDoc_SelectObjects(object sender, RhinoObjectSelectionEventArgs e)
        {
            if (_isTransforming || _isSketchOBJ)
            {
                return;
            }
            bool flag = false;
            foreach (RhinoObject item in e.RhinoObjects)
            {
                // Hatches and text entities are left out of the sub-geometry list, whether or not
                // they belong to a shape.
                if (!(item.Geometry is Hatch) && !(item.Geometry is TextEntity))
                {
                    _selectedSubGeometries.Add(item.Geometry);
                }
                if (RhinoObjectMap.ContainsKey(item.Id))
                {
                    long shapeId = RhinoObjectMap[item.Id];
                    if (!SelectedShapes.Any(x => x.Id == shapeId)) // 有可能包含重复选择的情况
                    {
                        // If Shapes has no output with this id, the selection is ignored.
                        // Otherwise the input is marked as drawn before it is stored.
                        var shape = Shapes.FirstOrDefault(o => o.Id == shapeId)?.GetShapeInput();
                        if (shape != null)
                        {
                            shape.IsDrawn = true;
                            SelectedShapes.Add(shape);
                            if (shape is IPropertyWindow)
                            {
                                flag = true;
                            }
                        }
                    }
                }
                else
                {
                    // Exceptions from GetPeldatroObject are swallowed, so one object that cannot
                    // be converted does not stop the loop over the rest of the selection.
                    try
                    {
                        _selectRhinoObjects.Add(GetPeldatroObject(item));
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            // The cladding editor opens only when exactly one shape is selected in total and it is
            // inner or outer cladding. For example, selecting one new OuterCladdingInputDTO opens
            // the brep edit panel. Selecting a second shape afterwards makes the count 2 and falls
            // through to the property panel branch instead.
            if (SelectedShapes.Count == 1 && (SelectedShapes.First() is InnerCladdingInputDTO || SelectedShapes.First() is OuterCladdingInputDTO) && flag)
            {
                // Panel and window calls are posted to the UI thread because the selection event
                // is not assumed to arrive on it. PrepareEditCladdingAsync is started after the
                // editor has been given the shape.
                RhinoApp.InvokeOnUiThread(new Action(() =>
                {
                    var guidBrep = typeof(BrepEditWindowPanelHost).GUID;
                    Panels.OpenPanel(guidBrep);
                    (Peldatro.Plugin.UI.UserControls.BrepEditWindow.Instance).SetShape(SelectedShapes.First());
                    PrepareEditCladdingAsync(SelectedShapes.First());
                }));
            }
            else if (SelectedShapes.Count > 0 && !PropertyWindow.Instance.Filtering && flag)
            {
                // This branch is skipped while the property window is filtering. Only the selected
                // shapes that implement IPropertyWindow are passed to SetOrigins.
                RhinoApp.InvokeOnUiThread(new Action(() =>
                {
                    var guid = typeof(PropertyPanelHost).GUID;
                    Panels.OpenPanel(guid);
                    PropertyWindow.SetOrigins(SelectedShapes.OfType<IPropertyWindow>().ToArray());
                }));
            }
            // The non-short-circuit & evaluates both bool operands. The result is the same as with
            // && here.
            if (SelectedShapes.Count > 0 & flag)
            {
                ShapeSelect?.Invoke(SelectedShapes.ToArray());
            }
        }

        /// <summary>
        /// Collects the Rhino objects that RenderObjectMap holds for the given shape ids and
        /// unlocks only those that are currently locked. Ids that are not in the map are ignored,
        /// and an empty argument list does nothing.
        /// </summary>
        public void UnLockShapes(params long[] shapeIds)
        {
            var shapes = from obj in RenderObjectMap
                         where shapeIds.Contains(obj.Key)
                         select obj.Value;
            var rhinoObjects = shapes.SelectMany(x => x).ToArray();
            rhinoObjects.ForEach(r =>
            {
                if (r.IsLocked)
                {
                    RhinoDoc.Objects.Unlock(r.Id, true);
                }
            });
        }

        /// <summary>
        /// The Z coordinate is dropped before projection, so the point is projected as if it lay at
        /// Z = 0 in the sketch viewport. The transformed point is relative to the viewport's client
        /// area, so the screen port's left/top and the view's screen rectangle origin are added to
        /// get desktop coordinates. For example, a transformed point (120, 40) with port left/top 0
        /// and a view at screen (300, 200) gives (420, 240).
        /// </summary>
        public Point2d GetSketchViewScreenPoint(Rhino.Geometry.Point3d point)
        {
            var viewPort = SketchView.ActiveViewport;
            viewPort.GetScreenPort(out int screenPortLeft, out int screenPortRight, out int screenPortBottom, out int screenPortTop, out int screenPortNear, out int screenPortFar);
            Transform transform = viewPort.GetTransform(CoordinateSystem.World, CoordinateSystem.Screen);
            var p = new Point2d(point.X, point.Y);
            p.Transform(transform);
            p.X += screenPortLeft + SketchView.ScreenRectangle.Left;
            p.Y += screenPortTop + SketchView.ScreenRectangle.Top;
            return p;
        }

        /// <summary>
        /// Unknown ids get a new empty list, so callers never receive null. For a known id the
        /// map's own list instance is returned, so changing it changes the map entry.
        /// </summary>
        public List<RhinoObject> GetRhinoObjects(long id)
        {
            if (RenderObjectMap.ContainsKey(id))
                return RenderObjectMap[id];
            else return new List<RhinoObject>();
        }

        /// <summary>
        /// When _addingShouldBeDeleted is set, the new object is removed from its document right
        /// away. The call blocks until the UI thread has done this.
        /// </summary>
        private void RhinoDoc_AddRhinoObject(object sender, RhinoObjectEventArgs e)
        {
            if (_addingShouldBeDeleted)
            {
                RhinoApp.InvokeAndWait(new Action(() =>
                {
                    e.TheObject.Document.Objects.Delete(e.TheObject);
                }));
            }
            // Only objects added by a non-Peldatro command are tracked, and never during InitUi,
            // so objects the add-in creates itself are not recorded twice.
            if (_isInCommand && !_isPeldatroCommand && !_initUi)
            {
                _addObjects.Add(GetPeldatroObject(e.TheObject));
            }
        }

        private void RhinoDoc_ReplaceRhinoObject(object sender, RhinoReplaceObjectEventArgs e)
        {
        }

        /// <summary>
        /// Closes every parallel view whose camera direction is perpendicular to the Z axis (dot
        /// product 0), such as elevation views. A top view looking along (0,0,-1) gives -1 and is
        /// kept. Only the client height of the last closed view is remembered. Each remaining view
        /// is then enlarged by that height plus 100 pixels. For example, a closed view 400 high
        /// grows the others by 500. The display-mode changes are made to shared mode descriptions,
        /// so they apply to every view using those modes.
        /// </summary>
        private void InitView()
        {
            Panels.ClosePanel(PanelIds.Layers);
            var views = RhinoDoc.Views.GetViewList(true, false);
            int height = 0;
            foreach (View view in views)
            {
                if (!view.ActiveViewport.IsPerspectiveProjection && view.ActiveViewport.CameraDirection * Vector3d.ZAxis == 0)
                {
                    height = view.ClientRectangle.Height;
                    view.Close();
                }
            }
            views = RhinoDoc.Views.GetViewList(true, false);
            foreach (var view in views)
            {
                var rectangle = view.ClientRectangle;
                view.Size = new Size(rectangle.Width, rectangle.Height + height + 100);
                if (!view.ActiveViewport.IsPerspectiveProjection)
                {
                    view.ActiveViewport.Name = "草图";
                    var mode = DisplayModeDescription.GetDisplayMode(DisplayModeDescription.WireframeId);
                    // Locked objects are drawn behind others in wireframe. This works with the
                    // layer locking done in SetSolidLayerVisible.
                    mode.DisplayAttributes.LockedObjectsDrawBehindOthers = true;
                    DisplayModeDescription.UpdateDisplayMode(mode);
                }
                else
                {
                    view.ActiveViewport.Name = "实体";
                    var displayMode = DisplayModeDescription.GetDisplayMode(DisplayModeDescription.ShadedId);
                    displayMode.DisplayAttributes.LockedObjectsDrawBehindOthers = true;
                    DisplayModeDescription.UpdateDisplayMode(displayMode);

                    // 渲染模式设置显示面层
                    var displayModeRenderMode = DisplayModeDescription.GetDisplayMode(DisplayModeDescription.RenderedId);
                    // The rendered mode is changed to use the default background fill and to show
                    // surface edges. InitUi then switches the views to a display mode by name
                    // through a script.
                    displayModeRenderMode.DisplayAttributes.FillMode = DisplayPipelineAttributes.FrameBufferFillMode.DefaultColor;
                    displayModeRenderMode.DisplayAttributes.ShowSurfaceEdges = true;
                    DisplayModeDescription.UpdateDisplayMode(displayModeRenderMode);
                }
            }
        }

        /// <summary>
        /// _initUi stays true for the whole call. This keeps RhinoDoc_AddRhinoObject from recording
        /// objects created during setup. Panels are opened only when _isGeneralDrawing is false.
        /// The property panel is opened in both cases, and the extra true argument is passed once
        /// its instance exists. The lock on RhinoDoc covers view setup, the display-mode script and
        /// pattern loading. Any other code that locks the same document object waits for these
        /// steps to finish.
        /// </summary>
        public void InitUi()
        {
            _initUi = true;
            Clear();
            if (!_isGeneralDrawing)
            {
                if (Navigations.Instance == null)
                {
                    var guid = typeof(NavigationPanelHost).GUID;
                    Panels.OpenPanel(guid);
                }
                if (Peldatro.Sketch.UI.UserControls.PropertyWindow.Instance == null)
                {
                    var guid = typeof(PropertyPanelHost).GUID;
                    Panels.OpenPanel(guid);
                }
                else
                {
                    var guid = typeof(PropertyPanelHost).GUID;
                    Panels.OpenPanel(guid, true);
                }
            }
            DocumentChanged?.Invoke(RhinoDoc);
            lock (RhinoDoc)
            {
                // Views are set up only while SketchView is null, so switching documents again
                // does not close and resize views a second time.
                if (SketchView == null)
                {
                    InitView();
                }
                // The second argument turns off echoing of the script command on the command line.
                RhinoApp.RunScript("SetDisplayMode 渲染模式", false);
                LoadHatchPatterns();
            }
            _initUi = false;
        }

        private void LoadHatchPatterns()
        {
            var data = Peldatro.Plugin.Graphics.Properties.Resources.peldatro;
            // The embedded pattern data is written to a temporary file in the user's temp
            // directory, because ReadFromFile reads from a path. The file is deleted after
            // reading, even if reading throws.
            var patPath = Path.Combine(Path.GetTempPath(), "peldatro.pat");
            File.WriteAllBytes(patPath, data);
            try
            {
                var hatchPatterns = RhinoDoc.HatchPatterns;

                HatchPattern[] patterns = Rhino.DocObjects.HatchPattern.ReadFromFile(patPath, true);

                // Patterns whose name already exists in the document are skipped, so running
                // InitUi again adds no duplicates. For example, if the document has pattern A and
                // the file holds A and B, only B is added.
                hatchPatterns.AddRange(patterns.Where(x => !hatchPatterns.Any(h => h.Name == x.Name)).ToArray());
            }
            finally
            {
                File.Delete(patPath);
            }
        }

        /// <summary>
        /// Runs its body once per workspace, guarded by _isLoadMaterial. It reads every file in the
        /// Materials folder next to the plugin assembly. Files that do not load as a RenderMaterial
        /// are skipped. A material with the same name as an existing document material replaces it.
        /// If the folder is missing, Directory.GetFiles throws and the flag stays false.
        /// </summary>
        private void LoadMaterials()
        {
            if (!_isLoadMaterial)
            {
                var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string folderPath = Path.Combine(assemblyPath, "Materials");

                // 获取文件夹中的所有文件
                string[] files = Directory.GetFiles(folderPath);

                foreach (string file in files)
                {
                    RenderMaterial newMaterial = RenderContent.LoadFromFile(file) as RenderMaterial;
                    if (newMaterial != null)
                    {
                        RenderMaterial existingMaterial = RhinoDoc.RenderMaterials.FirstOrDefault(x => x.Name == newMaterial.Name);
                        if (existingMaterial != null)
                        {
                            RhinoDoc.RenderMaterials.Remove(existingMaterial);
                        }
                        RhinoDoc.RenderMaterials.Add(newMaterial);
                    }
                }

                _isLoadMaterial = true;
            }
        }

        /// <summary>
        /// The document reference has to be replaced before InitUi, because every step of InitUi
        /// works on RhinoDoc.
        /// </summary>
        private void RhinoDoc_ActiveDocumentChanged(object sender, DocumentEventArgs e)
        {
            RhinoDoc = e.Document;
            InitUi();
        }

        /// <summary>
        /// Ignored while _deleting is set or a polygon section edit view is open. Objects found in
        /// RhinoObjectMap add their shape output to the event payload and remove that shape from
        /// SelectedShapes and their geometry from the sub-geometry list. Exceptions from the
        /// geometry comparison are ignored. Unmapped objects are removed from _selectRhinoObjects
        /// by id. If several deselected objects map to one shape, that shape appears once for each
        /// object. ShapeDeSelect is raised even when the result is empty.
        /// </summary>
        private void RhinoDoc_DeselectObjects(object sender, RhinoObjectSelectionEventArgs e)
        {
            if (!_deleting && PolygonSectionEditView == null)
            {
                var result = new List<IShapeOutput>();
                foreach (var rhinoObject in e.RhinoObjects)
                {
                    if (RhinoObjectMap.ContainsKey(rhinoObject.Id))
                    {
                        var shapeId = RhinoObjectMap[rhinoObject.Id];
                        result.Add(Shapes.First(x => x.Id == shapeId));
                        SelectedShapes.RemoveAll(x => x.Id == shapeId);
                        try
                        {
                            _selectedSubGeometries.RemoveAll(x => GeometryBase.GeometryEquals(x, rhinoObject.Geometry));
                        }
                        catch { }
                    }
                    else
                    {
                        _selectRhinoObjects.RemoveAll(x => x.Id == rhinoObject.Id);
                    }
                }
                ShapeDeSelect?.Invoke(result.ToArray(), false);
            }
        }

        private void RhinoApp_EscapeKeyPressed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// For each typical floor, builds the layer path from discipline, module and floor name,
        /// and skips floors that have no layer. Only the children of the active floor are made
        /// visible. For example, with floors F1 and F2 and F2 active, F1's children are hidden and
        /// F2's are shown.
        /// </summary>
        private void SwitchFloor(string moduleName, string typicalFloorName, Discipline discipline)
        {
            foreach (var floorName in TypicalFloorNames)
            {
                var layerPath = $"{discipline}::{moduleName}::{floorName}";
                var layerIndex = RhinoDoc.Layers.FindByFullPath(layerPath, -1);
                if (layerIndex == -1)
                    continue;
                var layer = RhinoDoc.Layers.FindIndex(layerIndex);
                var children = layer.GetChildren();
                // 非活动层隐藏
                PreSetLayerVisible(children, floorName == typicalFloorName);
            }
        }

        /// <summary>
        /// Walks the layer tree recursively and sets visibility only on leaf layers. Each level
        /// ANDs the incoming flag with IsVisible and IsFloorVisible of the parent's name, and a
        /// leaf ANDs again with its own name. So if any ancestor check fails, the leaf is hidden.
        /// When SolidView exists, leaves get solid-view visibility and are locked if solid is true.
        /// If only ZoneView exists, leaves are hidden in the zone view.
        /// </summary>
        private void SetSolidLayerVisible(Layer layer, bool isDisplay, bool solid = true)
        {
            var children = layer.GetChildren();
            if (children == null || !children.Any())
            {
                if (SolidView != null)
                {
                    if (layer.Name != "DetailBody" && layer.Name != "SimpleBody")
                    {
                        layer.SetPerViewportVisible(SolidView.ActiveViewportID, isDisplay & IsVisible(layer.Name) & IsFloorVisible(layer.Name));
                    }
                    else
                    {
                        //EnglishName
                        Node rails = Peldatro.Plugin.UI.UserControls.Navigations.Instance.SolidTypeNodes
                            .First(x => x.NodeName == "附属构件").Nodes.ToList().Find(x => x.EnglishName == "Rails");
                        // The DetailBody and SimpleBody leaves follow the Rails node of the
                        // navigation panel. A leaf is shown only when Rails is selected and the
                        // matching detailed or simple mode is on.
                        if (layer.Name == "DetailBody")
                        {
                            layer.SetPerViewportVisible(SolidView.ActiveViewportID, isDisplay & rails.IsSelected & rails.IsDetailedMode);
                        }
                        if (layer.Name == "SimpleBody")
                        {
                            layer.SetPerViewportVisible(SolidView.ActiveViewportID, isDisplay & rails.IsSelected & rails.IsSimpleMode);
                        }
                    }
                    if (solid)
                    {
                        layer.IsLocked = true;
                    }
                }
                else if (ZoneView != null)
                {
                    layer.SetPerViewportVisible(ZoneView.ActiveViewportID, false);
                }
            }
            else
            {
                foreach (var childLayer in children)
                {
                    SetSolidLayerVisible(childLayer, isDisplay & IsVisible(layer.Name) & IsFloorVisible(layer.Name), solid);
                }
            }
        }

        /// <summary>
        /// Sets per-viewport visibility, then rewrites the layer's global Color and PlotColor. The
        /// RGB comes from the per-viewport colours and the alpha from the lock state: locked layers
        /// get alpha 80 for display and 50 for plot, unlocked layers 255 for both. For example, a
        /// locked layer with per-viewport colour (200,0,0) gets Color ARGB(80,200,0,0). Children
        /// are handled the same way unless includeChildren is false, and a null child array is
        /// treated as empty.
        /// </summary>
        private void SetLayerVisible(Layer layer, bool display,
            Guid viewPortId,
            bool includeChildren = true)
        {
            layer.SetPerViewportVisible(viewPortId, display);
            var plotColor = layer.PerViewportPlotColor(viewPortId);
            var color = layer.PerViewportColor(viewPortId);
            Color plotColorNew;
            Color colorNew;
            if (layer.IsLocked)
            {
                plotColorNew = Color.FromArgb(50, plotColor);
                colorNew = Color.FromArgb(80, color);
            }
            else
            {
                plotColorNew = Color.FromArgb(255, plotColor);
                colorNew = Color.FromArgb(255, color);
            }
            layer.Color = colorNew;
            layer.PlotColor = plotColorNew;
            if (includeChildren)
            {
                var childLayers = layer.GetChildren() ?? new Layer[] { };
                foreach (var childLayer in childLayers)
                {
                    SetLayerVisible(childLayer, display, viewPortId, includeChildren);
                }
            }
        }

        /// <summary>
        /// Builds a world XY plane raised by height, so height 3000 puts its origin at (0,0,3000).
        /// Any named construction plane with the same name is deleted first, so the name always
        /// refers to the new plane. The plane is then found again by name, given a 100-unit grid
        /// and snap, and applied to every standard view.
        /// </summary>
        private void SwitchPlane(double height, string name)
        {
            var plane = new Plane(Plane.WorldXY);
            plane.Transform(Transform.Translation(Vector3d.ZAxis * height)); // 偏移到顶面
            int index = RhinoDoc.NamedConstructionPlanes.Find(name);
            if (index >= 0)
            {
                RhinoDoc.NamedConstructionPlanes.Delete(index);
            }
            RhinoDoc.NamedConstructionPlanes.Add(name, plane);
            index = RhinoDoc.NamedConstructionPlanes.Find(name);
            var cplane = RhinoDoc.NamedConstructionPlanes[index];
            if (cplane != null)
            {
                var views = RhinoDoc.Views.GetViewList(true, false);
                cplane.GridSpacing = 100.0;
                cplane.SnapSpacing = 100.0;
                cplane.ShowGrid = true;
                foreach (var view in views)
                {
                    view.ActiveViewport.SetConstructionPlane(cplane);
                }
            }
        }

        /// <summary>
        /// Continues only when the selected sub-geometries contain at least one Brep and the user
        /// confirms with OK. The input is serialized to JSON, wrapped in a RequestBody and posted
        /// to the facade endpoint. The reply is read as a FacadeOutputDTO and added as a new shape.
        /// Exceptions are logged, and the progress window is closed in finally whether the request
        /// succeeds or fails.
        /// </summary>
        async void Navigations_NewFacadeVersionAsync()
        {
            var breps = _selectedSubGeometries.OfType<Brep>().ToList();
            if (breps != null && breps.Count > 0)
            {
                MessageBoxResult result = MessageBox.Show("已选中", "确认", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    var facadeInput = new FacadeInputDTO()
                    {
                        Body = breps,
                        BuildingId = this.BuildingId
                    };

                    //弹出进度窗口
                    var window1 = new Peldatro.Sketch.UI.ProgressWindow();
                    window1.Show();

                    try
                    {
                        var facadeStr = await PeldatroClientCommunication.HttpPostAsync("/solid/facade", new RequestBody<string>(JsonConvert.SerializeObject(facadeInput)));
                        var facade = JsonConvert.DeserializeObject<FacadeOutputDTO>(facadeStr, JsonSettings.JsonSerializerSettings);
                        await NewShapesAsync(new IShapeOutput[] { facade });
                    }
                    catch (Exception e1)
                    {
                        Serilog.Log.Information(e1.ToString());
                    }
                    finally
                    {
                       window1.Close();
                    }
                }
            }
            else
            {
                MessageBox.Show("未选中", "确认", MessageBoxButton.OKCancel);
            }
        }

        /// <summary>
        /// After confirmation, finds the first facade with the given version. The local shape is
        /// deleted only if the server delete call returns without throwing. Any exception is
        /// logged.
        /// </summary>
        async void Navigations_DeleteFacadeVersion(string version)
        {
            MessageBoxResult result = MessageBox.Show("是否确认删除该工作版本？", "确认", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                var facade = Shapes.OfType<FacadeOutputDTO>().ToList().FirstOrDefault(x => x.Version == version);
                try
                {
                    await PeldatroClientCommunication.HttpDeleteAsync<FacadeOutputDTO>($"/solid/facade?id={facade.Id}", JsonSettings.JsonSerializerSettings);
                    var deleteFacade = Shapes.First(x => x.Id == facade.Id);
                    DeleteShapes(deleteFacade);
                }
                catch (Exception e)
                {
                    Serilog.Log.Information(e.ToString());
                }
            }
        }

        /// <summary>
        /// Sends the id of the first facade with the given version to the apply endpoint. No local
        /// shape is changed after the call, and any exception, including a missing facade, is
        /// logged.
        /// </summary>
        async void Navigations_ApplyFacadeVersion(string version)
        {
            var facade = Shapes.OfType<FacadeOutputDTO>().ToList().FirstOrDefault(x => x.Version == version);
            try
            {
                var id = facade.Id;
                await PeldatroClientCommunication.HttpGetAsync<List<FacadeOutputDTO>>($"/solid/applyfacade?id={id}", JsonSettings.JsonSerializerSettings);
            }
            catch (Exception e)
            {
                Serilog.Log.Information(e.ToString());
            }
        }

        /// <summary>
        /// A value type that pairs a Rhino object id with its geometry. Both fields are public and
        /// can be changed.
        /// </summary>
        private struct PeldatroObject
        {
            public Guid Id;

            public GeometryBase Geometry;

            public PeldatroObject(Guid id, GeometryBase geometry)
            {
                Id = id;
                Geometry = geometry;
            }
        }
    }
}

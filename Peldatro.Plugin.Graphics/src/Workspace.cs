/*
 * Holds the process-wide state of the plugin's drawing workspace in the host: shapes, selection,
 * undo and redo history, object maps, sockets and edit layers, all reached through one lazily
 * built instance. Init wires that instance once to host document, command, mouse and keyboard
 * events and to events raised by the plugin's panels, sets the gateway settings, and queues a UI
 * check command. Polygon section editing starts in the property panel. Both its add and edit
 * handlers prepare editing first. DrawPolygonSectionDTO then stores the section, draws its profile
 * on its own layer, and opens a floating window whose save entry calls UpdatePolygonSection. A
 * view-destroy handler closes that window when the section edit view goes away.
 */
using MessagePack;
using Microsoft.AspNetCore.SignalR.Client;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.Graphics.Services;
using Peldatro.Plugin.UI;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Shared.Application.Contracts;
using Peldatro.Sketch.UI.UserControls;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Common;
using Peldatro.Sketch.UI;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.Render;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using System.Windows;
using Peldatro.Sketch.Application.Contracts;
using System.Windows.Forms;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Newtonsoft.Json;
using Peldatro.Zoning.Application.Contracts.DTOs;
using Microsoft.Extensions.Logging;
using Peldatro.Sketch.Application.Contracts.Dtos;
using IShapeInput = Peldatro.Abstract.IShapeInput;

namespace Peldatro.Plugin.Graphics
{
    public partial class Workspace
    {
        private bool _showSketch;
        private PipeClient _pipeClient;
        public BrepObject EditingBrepObject;

        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safety mode runs the factory once on the first read
        /// of Instance, even with concurrent callers. The private constructor means no other
        /// instance can be made.
        /// </summary>
        private static readonly Lazy<Workspace> lazy =
            new Lazy<Workspace>(() => new Workspace());
        protected bool _isGeneralDrawing;
        private string _sketchHost;
        private string _solidHost;
        private long _lastSelectShapeId = 0;
        public bool InitSketchSocket = false;
        private ISketchSocket _sketchSocket;
        public bool InitSolidSocket = false;
        /// <summary>
        /// True only after all three sockets are flagged. InitZoningSocket is private, so only this
        /// class can complete that condition.
        /// </summary>
        public bool InitSocket => InitSolidSocket && InitSketchSocket && InitZoningSocket;
        private ISolidSocket _solidSocket;
        private bool InitZoningSocket;

        private CancellationTokenSource redrawAllViewsTokenSource;
        private bool _deleting = false;
        /// <summary>
        /// Fixed name lists. readonly stops the arrays from being replaced, not their elements from
        /// being changed.
        /// </summary>
        private static readonly string[] FurnitureList = new[] { "Bed", "BesideTable", "Cabinet", "Chair", "SquareTable", "RoundTable", "SquareTeaTable", "SquareSofa", "TVCabinet", "LSharpDesk", "Refrigerator", "StripCabinet", "GasStove" };

        private static readonly string[] WaterApplianceList = new[] { "FloorDrain", "Closetool", "SquatToilet", "Urinal", "Shower","Bathtub", "Washstand", "Sink", "MopTub", "WashingMachine", "WaterHeater", "SideRainwaterHopper", "TopRainwaterHopper" };
        public static Workspace Instance => lazy.Value;
        public List<Peldatro.Abstract.IShapeOutput> Shapes = new List<Peldatro.Abstract.IShapeOutput>();
        public List<Peldatro.Abstract.IShapeInput> SelectedShapes = new List<IShapeInput>();
        protected List<GeometryBase> _selectedSubGeometries = new List<GeometryBase>();
        public List<string> Commands = new List<string>();
        private List<IShapeInput> _deletingShapes = new List<IShapeInput>();
        private List<IShapeInput> _changedShapes = new List<IShapeInput>();
        public DisplayPipeline Display;
        public Dictionary<Peldatro.Abstract.Enum.PeldatroObjectType, RenderObjectBase> RenderObjectTypeMap = new Dictionary<Peldatro.Abstract.Enum.PeldatroObjectType, RenderObjectBase>();
        private bool _addingShouldBeDeleted;
        /// <summary>
        /// Maps a document object Guid to a long id. RenderObjectMap is keyed by a long id and
        /// holds a list, so one id can own several document objects.
        /// </summary>
        public Dictionary<Guid, long> RhinoObjectMap { get; } = new Dictionary<Guid, long>();
        public Dictionary<long, List<RhinoObject>> RenderObjectMap { get; } = new Dictionary<long, List<RhinoObject>>();

        public Dictionary<string, Layer> LayerMap { get; } = new Dictionary<string, Layer>();

        /// <summary>
        /// Guards Init so its subscriptions run once. A second pass would attach every handler
        /// again and each event would then reach it twice.
        /// </summary>
        private bool _init = false;

        /// <summary>
        /// The section being edited. DrawPolygonSectionDTO sets it, and it stays null until then.
        /// </summary>
        private PolygonSectionDTO? _editPolygonSection = null;

        public List<Discipline> Disciplines { get; set; } = new List<Discipline>
            {Discipline.Architecture, Discipline.Structure, Discipline.Civil, Discipline.Electromechanics, Discipline.None};


        private DynamicWindow _dynamicWindow;
        public Point3d? CADGridOrigin;


        /// <summary>
        /// Undo and redo entries pair the shapes added and removed by one operation with the
        /// document objects involved; the capacity of 10 is only an initial size, since Stack grows
        /// without limit.
        /// </summary>
        private Stack<(Guid commitId, string commitType, IShapeOutput[] added, IShapeOutput[] deleted, PeldatroObject[] objects)> _unDohistories = new Stack<(Guid, string, IShapeOutput[], IShapeOutput[], PeldatroObject[])>(10);
        private Stack<(Guid commitId, string commitType, IShapeOutput[] added, IShapeOutput[] deleted, PeldatroObject[] objects)> _reDohistories = new Stack<(Guid, string, IShapeOutput[], IShapeOutput[], PeldatroObject[])>(10);
        /// <summary>
        /// As with the undo and redo stacks, 20 is only the starting capacity.
        /// </summary>
        private Stack<(Guid, Dictionary<long, IShapeOutput>)> _updateHistories = new Stack<(Guid, Dictionary<long, IShapeOutput>)>(20);
        private string _lastImportTf = "";

        public bool IsBreakRead;
        /// <summary>
        /// new DateTime() equals DateTime.MinValue, so any real time compares later.
        /// </summary>
        private DateTime _lastTime = new DateTime();
        private BuildingZoneOutputDTO _buildingZoneOutputDTO;

        public bool LastWallCommitResult = true;
        /// <summary>
        /// Two lists held as a tuple, both empty at start.
        /// </summary>
        private (List<IShapeInput>, List<IShapeInput>) _cacheWallCommits = (new List<IShapeInput>(), new List<IShapeInput>());
        private List<Guid> _commits = new List<Guid>();

        private PropertyWindowFilter _propertyWindowFilter;
        /// <summary>
        /// These floor properties forward to other singletons and are read again on every access;
        /// nothing is cached here.
        /// </summary>
        public IEnumerable<Peldatro.Sketch.UI.ViewModel.TypicalFloorModel> TypicalFloors => Peldatro.Sketch.UI.FloorViewer.Instance.Floors;
        public FloorData CurrentTypicalFloor => Navigations.CurrentFloor;
        public FloorData DownTypicalFloor => Navigations.DownFloor;
        public FloorData UpTypicalFloor => Navigations.UpFloor;
        /// <summary>
        /// Read from UserLogInfos on every access, so it follows whatever building the login info
        /// currently holds.
        /// </summary>
        public long BuildingId
        {
            get
            {
                var info = UserLogInfos.GetInfos();
                return info.BuildingId;
            }
        }

        /// <summary>
        /// Views are found by viewport name. If RhinoDoc is null, or no view matches, the result is
        /// null. SolidView accepts any of three names and returns the first matching view in the
        /// document's order.
        /// </summary>
        public RhinoView SolidView => RhinoDoc?.Views.FirstOrDefault(x => x.ActiveViewport.Name == "实体" || x.ActiveViewport.Name == "草图_三维" || x.ActiveViewport.Name == "空间分区");
        public RhinoView ZoneView => RhinoDoc?.Views.FirstOrDefault(x => x.ActiveViewport.Name == "空间分区");
        
        public RhinoView SketchView => RhinoDoc?.Views.FirstOrDefault(x => x.ActiveViewport.Name == "草图");
        /// <summary>
        /// The first view whose viewport name is none of the sketch, solid or cladding-edit names.
        /// With several such views, document order decides which one is returned.
        /// </summary>
        public RhinoView ThirdView => RhinoDoc?.Views.FirstOrDefault(x => x.ActiveViewport.Name != "草图" && x.ActiveViewport.Name != "实体" && x.ActiveViewport.Name != "面层编辑");
        public RhinoView CladdingEditView => RhinoDoc?.Views.FirstOrDefault(x => x.ActiveViewport.Name == "面层编辑");

        public RhinoView PolygonSectionEditView => RhinoDoc?.Views.FirstOrDefault(x => x.ActiveViewport.Name == "自定义多边形截面编辑");
        public bool BlockEditing { get; private set; } = false;
        public RhinoDoc? RhinoDoc { get; set; }
        /// <summary>
        /// Select is deferred, so each enumeration reads Navigations.Floorlist anew.
        /// </summary>
        public IEnumerable<string> TypicalFloorNames => Navigations.Floorlist.Select(x => x.Name);
        public ISketchSocket? SketchClient => _sketchSocket;
        public ISolidSocket? SolidClient => _solidSocket;
        public bool IsInitSketchData { get; set; }
        private int _currentSolidCheck = 2;


        private string _editCladdingLayerName = "EditCladding";

        public EditCladdingShape EditCladdingShape;
        private string _editPolygonSectionLayerName = "EditPolygonSection";
        private string _editOpenLayerName = "EditOpen";
        private Dictionary<string, RenderMaterial> _renderMaterials = new Dictionary<string, RenderMaterial>();

        private OpeningFrameOutputDTO? _editOpeningFrame = null;
        private bool _isTransforming = false;

        private List<PeldatroObject> _deleteObjects = new List<PeldatroObject>();
        private List<PeldatroObject> _addObjects = new List<PeldatroObject>();
        private List<PeldatroObject> _selectRhinoObjects = new List<PeldatroObject>();
        /// <summary>
        /// The property panel's flag, which the selection reads: set while a filter dialog is open.
        /// </summary>
        public bool Filtering
        {
            // Comparing with true turns a missing panel (null) into false.
            get => PropertyWindow.Instance?.Filtering == true;
            set
            {
                // With no panel open the setter does nothing, and the value is dropped.
                if (PropertyWindow.Instance != null)
                {
                    PropertyWindow.Instance.Filtering = value;
                }
            }
        }
        private bool _isSketchOBJ;

        private bool _isPeldatroCommand = false;

        private bool _isInCommand = false;

        private bool _isLoadMaterial = false;
        private bool _clear;

        private bool _initUi = false;

        /// <summary>
        /// The static constructor runs once, before the type is first used, so the tree is built
        /// before the singleton exists.
        /// </summary>
        static Workspace()
        {
            SketchObjectTree.InitTree();
        }

        private Workspace()
        {
            this.SingleShapeSelect += Workspace_SingleShapeSelect;
        }

        private void Workspace_SingleShapeSelect(IShapeInput obj)
        {
        }

        public void Init(bool isGeneralDrawing,string gatewayHost, string sketchHost, string solidHost, string webHost, string gatewayPrefix)
        {
            if (_init == false)
            {
                // MapWith returns the same reference, so a Curve mapped onto Curve passes through
                // as the same object instead of a member-by-member copy.
                Mapster.TypeAdapterConfig<Curve, Curve>.NewConfig().MapWith(curve => curve);
                _isGeneralDrawing = isGeneralDrawing;
                _sketchHost = sketchHost;
                _solidHost = solidHost;
                // The host events here are static, so these subscriptions hold this instance for
                // the rest of the process.
                DisplayPipeline.CalculateBoundingBox += DisplayPipeline_CalculateBoundingBox;
               
                RhinoDoc.CloseDocument += RhinoDoc_CloseDocument;
                Navigations.WebHost = webHost;
                RhinoDoc.ActiveDocumentChanged += RhinoDoc_ActiveDocumentChanged;
                RhinoDoc.AddRhinoObject += RhinoDoc_AddRhinoObject;
                RhinoDoc.ReplaceRhinoObject += RhinoDoc_ReplaceRhinoObject;
                RhinoDoc.SelectObjects += RhinoDoc_SelectObjects;
                Command.EndCommand += Command_EndCommand;
                Command.BeginCommand += Command_BeginCommand;
                RhinoApp.EscapeKeyPressed += RhinoApp_EscapeKeyPressed;
                RhinoDoc.DeselectObjects += this.RhinoDoc_DeselectObjects;
                RhinoDoc.DeselectAllObjects += this.RhinoDoc_DeselectAllObjects;
                RhinoDoc.DeleteRhinoObject += this.RhinoDoc_DeleteRhinoObject;
                RhinoDoc.BeforeTransformObjects += this.RhinoDoc_BeforeTransformObjects; ;
                Navigations.OnSwitchingFloor += FloorViewer_OnSwitchingFloor;
                var e = new MouseCallBack { Enabled = true };

                e.MouseDoubleClick += MouseCallBack_MouseDoubleClick;
                e.MouseMove += MouseCallBack_MouseMove;
                e.RightMouseUp += MouseCallBack_RightMouseUp;
                e.RightMouseDown += MouseCallBack_RightMouseDown;
                PropertyWindow.OnAddPolygonSection += PropertyWindow_OnAddPolygonSection;
                PropertyWindow.OnEditPolygonSection += PropertyWindow_OnEditPolygonSection;
                PropertyWindow.OnUpdateShapes += PropertyWindow_OnUpdateShapes;
                RhinoApp.KeyboardEvent += RhinoApp_KeyboardEvent;
                PropertyWindow.OnCopyToFloors += PropertyWindow_OnCopyToFloors;
                // Copy-to-floors from either the property panel or the dynamic window goes to the
                // same handler.
                DynamicWindow.OnCopyToFloors += PropertyWindow_OnCopyToFloors;
                PropertyWindow.OnFormatBrushBegin += PropertyWindow_OnFormatBrushBegin;
                Navigations.Reload += Navigation_Reload;
                FloorViewer.LoadFloorOver += FloorViewer_LoadFloorOver;
                // The floor-load and get-building events share one handler, so both paths run the
                // same load logic.
                Navigations.GetBuiliding += FloorViewer_LoadFloorOver;
                Navigations.DisplayArchitectureFloor += Navigations_DisplayArchitectureFloor;
                Navigations.DisplayStructureFloor += Navigations_DisplayStructureFloor; ;
                Navigations.TabItemChanged += Navigations_TabItemChanged;
                Navigations.LayoutDrawingDialogEvent += Navigations_LayoutDrawingDialogEvent;
                Navigations.ShowSubSet += Navigations_ShowSubSet; ;
                Navigations.UpdateDrawings += Navigations_UpdateDrawings;
                Navigations.ToggleSubSet += Navigations_ToggleSubSet;
                Navigations.DelDocumentation += Navigations_DelDocumentation;
                Navigations.SelectDocumentationShape += Navigations_SelectDocumentationShape;
                Navigations.OnSetHorizontalCamera += Navigations_OnSetHorizontalCamera;
                Navigations.OnSetVerticalCamera += Navigations_OnSetVerticalCamera;
                Navigations.OnSolidFloorChecked += Navigations_OnSolidFloorChecked;
                Navigations.OnRailsModeChecked += Navigations_OnRailsModeChecked;
                Navigations.OnSolidTypeChanged += Navigations_OnSolidTypeChanged;
                Navigations.OnSketchTypeChanged += Navigations_OnSketchTypeChanged;
                Navigations.OnInitZoning += Navigations_OnInitZoning;
                Navigations.OnZoningSelected += Navigations_OnZoningSelected;
                Peldatro.Plugin.UI.UserControls.SelectFloor.ComputeOuterCladding += Navigations_ComputeOuterCladding;
                Navigations.MergeOuterCladding += Navigations_MergeOuterCladding;
                Navigations.SketchFilter += Navigations_SketchFilter;
                Navigations.OnSketchSlected += Navigations_OnSketchSlected;
                Navigations.NewFacadeVersion += Navigations_NewFacadeVersionAsync;
                Navigations.DeleteFacadeVersion += Navigations_DeleteFacadeVersion;
                Navigations.ApplyFacadeVersion += Navigations_ApplyFacadeVersion;
                PropertyWindow.OnFilterOver += PropertyWindow_OnFilterOver;
                PropertyWindow.OnDetailFilterOver += PropertyWindow_OnDetailFilterOver;
                PropertyWindowFilter.OnFilterObjectTypesChanged += PropertyWindowFilter_OnFilterObjectTypesChanged;
                LoadProjects.OnLoaded += LoadProjects_OnLoaded;

                // The client code header and the gateway host and prefix are process-wide settings
                // that later requests will use.
                PeldatroClientCommunication.AddHeader("ClientCode", "RHI");
                PeldatroCommunication.GatewayHost = gatewayHost;
                PeldatroCommunication.Prefix = gatewayPrefix;

                Events.OnShapePropertyWindowEventTrigered += Events_OnShapePropertyWindowEventTrigered;
                EditFloor.FloorsChanged += EditFloor_FloorsChanged;
                BrepEditWindow.OnClickCommit += BrepEditWindow_OnClickCommit;
                _pipeClient = new Peldatro.Plugin.Graphics.Services.PipeClient();
                _pipeClient.OnReceived += _pipeClient_OnReceived;
                ImportFromCAD.OnImportFromCAD += OnImportFromCAD;
                SelectProject.ImportBuilding += SelectProject_ImportBuilding;
                // Only when a document is already open at Init. Otherwise RhinoDoc stays as it is,
                // with no value set by this method.
                if (RhinoDoc.ActiveDoc != null)
                {
                    RhinoDoc = RhinoDoc.ActiveDoc;
                    // The async lambda yields at Task.Delay, so Init returns first. CheckUi runs
                    // about a second later on the UI thread, against whichever document is active
                    // at that moment.
                    RhinoApp.InvokeOnUiThread(new Action(async () =>
                    {
                        await Task.Delay(1000);
                        RhinoApp.ExecuteCommand(RhinoDoc.ActiveDoc, "CheckUi");
                    }));
                }
                // Set last, after every subscription, so the guard closes only once wiring has
                // finished.
                _init = true;
            }
        }

        /// <summary>
        /// Editing and adding share the same preparation; only the source of the section differs,
        /// an existing DTO versus a new default one.
        /// </summary>
        private void PropertyWindow_OnEditPolygonSection(PolygonSectionDTO obj)
        {
            PrepareEditPolygonSection();
            DrawPolygonSectionDTO(obj);
        }

        private void PropertyWindow_OnAddPolygonSection()
        {
            PrepareEditPolygonSection();
            DrawPolygonSection();
        }

        /// <summary>
        /// async void: exceptions are not observed by any caller. On a null result the user is told
        /// and nothing is drawn.
        /// </summary>
        public async void DrawPolygonSection()
        {
            var section = await PolygonGraphicsService.GetDefault("");
            if (section == null)
            {
                // Reports the failure on the host command line. _editPolygonSection keeps its
                // previous value.
                RhinoApp.WriteLine("初始化数据失败，请重试");
                return;
            }

            DrawPolygonSectionDTO(section);
        }

        private void DrawPolygonSectionDTO(PolygonSectionDTO polygonSectionDTO)
        {
            _editPolygonSection = polygonSectionDTO;
            // The edit layer is found by exact name and created only when missing. Both branches
            // apply the same visibility, so a layer hidden earlier is shown again in the section
            // edit view. It is hidden in the sketch and solid views. This requires all three views
            // to exist.
            var polyLayer = RhinoDoc.Layers.FirstOrDefault(x => x.Name == _editPolygonSectionLayerName);
            int layerIndex;
            if (polyLayer == null)
            {
                layerIndex = RhinoDoc.Layers.Add(new Layer { Name = _editPolygonSectionLayerName });
                // Layers.Add returns an index, and FindIndex turns it into the Layer object whose
                // visibility is then set.
                polyLayer = RhinoDoc.Layers.FindIndex(layerIndex);
                polyLayer.SetPerViewportVisible(PolygonSectionEditView.ActiveViewportID, true);
                polyLayer.SetPerViewportVisible(SketchView.ActiveViewportID, false);
                polyLayer.SetPerViewportVisible(SolidView.ActiveViewportID, false);
            }
            else
            {
                polyLayer.SetPerViewportVisible(PolygonSectionEditView.ActiveViewportID, true);
                polyLayer.SetPerViewportVisible(SketchView.ActiveViewportID, false);
                polyLayer.SetPerViewportVisible(SolidView.ActiveViewportID, false);
                layerIndex = polyLayer.Index;
            }

            // Each call adds the profile as a new curve on the edit layer. This method removes no
            // curve from that layer.
            RhinoDoc.Objects.AddCurve(polygonSectionDTO.Profile,
                new ObjectAttributes() { LayerIndex = layerIndex });
            PolygonSectionEditView.ActiveViewport.ZoomExtents();
            // Any earlier window is closed before the new one is created, so at most one section
            // window is referenced here.
            if (_dynamicWindow != null)
            {
                _dynamicWindow.Close();
                _dynamicWindow = null;
            }

            _dynamicWindow = new Peldatro.Plugin.UI.UserControls.DynamicWindow(GetPolygonSectionActionMap(), null);

            // Places the window near the top-right of the edit view in screen coordinates, at X =
            // left + width − 100 and Y = top + 10. For example, a view at (200, 150) that is 800
            // wide puts it at (900, 160).
            var l = PolygonSectionEditView.ScreenRectangle;
            var screenPos = new Point2d(l.X + l.Width - 100, l.Y + 10);
            _dynamicWindow.Left = screenPos.X;
            _dynamicWindow.Top = screenPos.Y;
            _dynamicWindow.Show();
            _dynamicWindow.Activate();
            // RhinoView.Destroy is static and is subscribed on every call of this method.
            RhinoView.Destroy += RhinoView_Destroy;
        }

        private void RhinoView_Destroy(object? sender, ViewEventArgs e)
        {
            // The id is compared with the current section edit view. If no such view exists, the
            // nullable side is null, the comparison fails and nothing is closed.
            if (e.View.ActiveViewport.Id == PolygonSectionEditView?.ActiveViewport.Id)
            {
                if (_dynamicWindow != null)
                {
                    _dynamicWindow.Close();
                    _dynamicWindow = null;
                }
            }
        }

        /// <summary>
        /// A single menu entry whose save action calls UpdatePolygonSection. DynamicWindow receives
        /// this map together with a null second argument.
        /// </summary>
        private Dictionary<MenuView, Action> GetPolygonSectionActionMap()
        {
            return new Dictionary<MenuView, Action>
            {
                { new MenuView { DisplayName = "保存", EnglishName = "save" }, UpdatePolygonSection }
            };
        }
    }
}

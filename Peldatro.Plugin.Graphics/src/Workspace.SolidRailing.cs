/*
 * Part of the Workspace class covering Rhino view lookup, polygon-section drawing, temporary
 * solid-railing display and several data refresh helpers. The view properties find a view by the
 * name of its active viewport each time they are read. The railing methods rebuild a railing from
 * its detailed definition and carry its simple-body segments over as detail-body segments. They
 * then swap the result into ShapeRepository so the sketch view draws it. Setting Temp triggers
 * that swap, while RenewShape reloads the static shape collections from the server.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Common.Data;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Documentation.Application.Contracts.Services;
using Peldatro.Geometry;
using Peldatro.Infra.Core;
using Peldatro.Plugin.Abstract;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.Common.DataTransfer;
using Peldatro.Plugin.Common.Model;
using Peldatro.Plugin.Common.Properties;
using Peldatro.Plugin.Common.Services;
using Peldatro.Plugin.Common.SourceModel;
using Peldatro.Plugin.Graphics.Services;
using Peldatro.Plugin.Graphics.Views;
using Peldatro.Plugin.UI;
using Peldatro.Plugin.UI.MenuManager;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Plugin.Zoning.Application.Contracts;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Shared.Enmuus;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Peldatro.Sketch.Application.Contracts.Dtos.Wall;
using Peldatro.Sketch.Application.Contracts.Services;
using Peldatro.Sketch.UI.UserControls;
using Peldatro.Solid.Application.Contracts.Dtos;
using Peldatro.Solid.Application.Contracts.Dtos.LinearComponent;
using Peldatro.Solid.Application.Contracts.Dtos.ReferencePlane;
using Peldatro.User.Application.Contracts.Services;
using Peldatro.UserSettings;
using Microsoft.Extensions.Logging;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Serilog;
using static Peldatro.Sketch.Application.Contracts.Dtos.SketchBaseOutputDto;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Peldatro.Plugin.Common.Extension;

using Peldatro.Solid.Application.Contracts.Dtos.FacadeComponent;

using static System.Net.Mime.MediaTypeNames;
using System.Windows.Forms;
using Peldatro.Common.Expression;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using Peldatro.Plugin.Common.Helpers;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Peldatro.Sketch.UI.ControlService;
using Peldatro.Plugin.UI.Enumerates;
using System.Windows;
using Peldatro.Zoning.Application.Contracts.DTOs;
using Microsoft.Extensions.DependencyInjection;
using Peldatro.Abstract.Exceptions;
using Peldatro.Zoning.Application.Contracts.Services;
using Peldatro.Plugin.UI.Exceptions;

namespace Peldatro.Plugin.Graphics
{
    public partial class Workspace
    {
        /// <summary>
        /// Returns the first view whose active viewport carries any of the three names, or null
        /// when none does; the lookup runs against the active document on every access.
        /// </summary>
        public RhinoView ZoningView => RhinoDoc.ActiveDoc
            .Views.FirstOrDefault(x =>
            x.ActiveViewport.Name == "实体"
            || x.ActiveViewport.Name == "草图_三维"
            || x.ActiveViewport.Name == "空间分区");

        public RhinoView PlanView => RhinoDoc.ActiveDoc.Views.FirstOrDefault(x => x.ActiveViewport.Name == "空间分区");
        public RhinoView CommercialView => RhinoDoc.ActiveDoc.Views.FirstOrDefault(x => x.ActiveViewport.Name == "草图");

        /// <summary>
        /// Matches by exclusion, so the first view whose viewport is not one of the three listed
        /// names is returned, whatever that name is.
        /// </summary>
        public RhinoView UnitDrawingView => RhinoDoc.ActiveDoc.Views.FirstOrDefault(x =>
            x.ActiveViewport.Name != "草图"
            && x.ActiveViewport.Name != "实体"
            && x.ActiveViewport.Name != "面层编辑");

        public RhinoView FacadeView => RhinoDoc.ActiveDoc.Views.FirstOrDefault(x => x.ActiveViewport.Name == "面层编辑");
        public RhinoView PolygonSectionEditView => RhinoDoc.ActiveDoc.Views.FirstOrDefault(x => x.ActiveViewport.Name == "自定义多边形截面编辑");

        /// <summary>
        /// Lets the user draw a polygon in the polygon-section viewport, zoomed to a 100 by 100 box
        /// centred on the origin. After confirmation it posts the polygon as a new section for the
        /// current building. Choosing Cancel restarts drawing through a fresh call; abandoning the
        /// polyline input ends it with nothing sent.
        /// </summary>
        public async void DrawPolygonSection()
        {
            PolygonSectionEditView.ActiveViewport.ZoomBoundingBox(new BoundingBox(new Point3d(-50, -50, 0), new Point3d(50, 50, 0)));
            var getPolyline = new GetPolyline();
            getPolyline.FirstPointPrompt = "请绘制多边形";
            var result = getPolyline.Get(out Polyline polyline);
            if (result == Result.Success)
            {
                var messageBoxResult = MessageBox.Show("是否提交？", "新增多边形截面确认", MessageBoxButton.OKCancel);
                if (messageBoxResult == MessageBoxResult.OK)
                {
                    // Collinear runs are merged first with tolerance 0.01, so a square drawn with
                    // an extra point mid-edge is submitted as four segments.
                    polyline.MergeColinearSegments(0.01, true);
                    var polygonSectionDTO = new PolygonSectionDTO
                    {
                        Profile = polyline.ToPolylineCurve(),
                        BuildingId = BuildingId
                    };
                    await PeldatroClientCommunication.HttpPostAsync($"/sketch/polygonsection", polygonSectionDTO);
                    // The refresh follows the awaited post, so it runs after the server has
                    // accepted the new section.
                    PropertyWindow.RefreshData();
                    PolygonSectionEditView.Close();
                }
                else
                {
                    DrawPolygonSection();
                }
            }
        }

        /// <summary>
        /// Pairs the railing to display with the camera data whose layers ShowTempRailing refreshes
        /// afterwards.
        /// </summary>
        public (SolidRailingOutputDto, DrawingCameraOutputDTO) TempSolidRailing { get; set; }

        /// <summary>
        /// Builds a detailed version of the railing named in TempSolidRailing, swaps it into
        /// ShapeRepository in place of the existing shape, then refreshes each layer listed by the
        /// camera data.
        /// </summary>
        public async Task ShowTempRailing()
        {
            await CommercialView.ReDrawAsync();
            // The existing shape is found by name through the property-window data, using the Id
            // of the first match.
            var curSolidRailing = ShapeRepository.TryGetValue(
                StaticShapeData.GetPropertyWindow("RailingBoardInput", "Name", TempSolidRailing.Item1.Name)
                .Values.First().Id) as SolidRailingOutputDto;
            var segments = new List<Segment>();
            foreach (var item in curSolidRailing.Segments.Where(t => t.Layers.Contains("SimpleBody")))
            {
                var copy = item.DeepClone();
                // Only the last entry of the copied layer array is renamed: a segment with layers
                // ["Railing", "SimpleBody"] becomes ["Railing", "DetailBody"].
                copy.Layers = copy.Layers.ToArray().Tap(t =>
                {
                    t[t.Length - 1] = "DetailBody";
                });
                // Geometry is mapped from world XY onto the existing railing's plane; the new
                // railing takes its own plane from TempSolidRailing, which may differ.
                copy.Geometry?.Transform(Transform.PlaneToPlane(Plane.WorldXY, curSolidRailing.Plane));
                segments.Add(copy);
            }
            var detailedRailing = DataRepository
                .DetailedRailingOutputDto
                .First(x => x.Id == curSolidRailing.DetailedRailingId);

            var newRailing = detailedRailing.ToSolidRailing();
            newRailing.Plane = TempSolidRailing.Item1.Plane;
            foreach (var item in segments)
            {
                newRailing.AddSegment(item);
            }

            // The old shape is removed before the new one is added under its own Id, leaving a
            // single repository entry for this railing.
            ShapeRepository.Remove(curSolidRailing.Id);
            ShapeRepository.Add(newRailing.Id, newRailing);
            foreach (var item in TempSolidRailing.Item2.Layers)
            {
                CommercialView.RefreshLayer(item);
            }
        }

        private (SolidRailingOutputDto, DrawingCameraOutputDTO) temp;

        public (SolidRailingOutputDto, DrawingCameraOutputDTO) Temp
        {
            get => temp;
            // Every assignment, including one with an unchanged value, runs OnSolidRailingChanged.
            set
            {
                temp = value;
                OnSolidRailingChanged();
            }
        }

        /// <summary>
        /// Redraws the sketch view. It then runs the massing command when Temp still equals the
        /// default tuple, or shows the temporary railing otherwise.
        /// </summary>
        public async Task ShowSolid()
        {
            await CommercialView.ReDrawAsync();
            if (Temp == default)
            {
                ExecutePeldatroCommand(PeldatroCommand.ShowMassingInSketch);
            }
            else
            {
                await ShowTempSolidRailing();
            }

        }

        /// <summary>
        /// Performs the same segment copy and shape swap as ShowTempRailing, but reads Temp and
        /// ends with one redraw of the sketch view instead of per-layer refreshes.
        /// </summary>
        public async Task ShowTempSolidRailing()
        {
            var curSolidRailing = ShapeRepository.TryGetValue(
                StaticShapeData.GetPropertyWindow("RailingBoardInput", "Name", Temp.Item1.Name)
                .Values.First().Id) as SolidRailingOutputDto;

            var segments = new List<Segment>();
            foreach (var item in curSolidRailing.Segments.Where(t => t.Layers.Contains("SimpleBody")))
            {
                var copy = item.DeepClone();
                copy.Layers = copy.Layers.ToArray().Tap(t =>
                {
                    t[t.Length - 1] = "DetailBody";
                });
                copy.Geometry?.Transform(Transform.PlaneToPlane(Plane.WorldXY, curSolidRailing.Plane));
                segments.Add(copy);
            }
            var detailedRailing = DataRepository
                .DetailedRailingOutputDto
                .First(x => x.Id == curSolidRailing.DetailedRailingId);

            var newRailing = detailedRailing.ToSolidRailing();
            newRailing.Plane = Temp.Item1.Plane;
            foreach (var item in segments)
            {
                newRailing.AddSegment(item);
            }

            ShapeRepository.Remove(curSolidRailing.Id);
            ShapeRepository.Add(newRailing.Id, newRailing);
            CommercialView.ReDraw();
        }

        public void OnSolidRailingChanged()
        {
            // The swap runs only when UIRefresh() returns true.
            if (UIRefresh())
            {
                ShowTempSolidRailing();
            }
        }



        /// <summary>
        /// Formats a plane as its origin and three axes in labelled parts separated by semicolons,
        /// as [Origin]...;[XAxis]...;[YAxis]...;[ZAxis]...
        /// </summary>
        public string ToString(Plane plane)
        {
            return $"[Origin]{plane.Origin};[XAxis]{plane.XAxis};[YAxis]{plane.YAxis};[ZAxis]{plane.ZAxis}";
        }

        #region FormProperty

        #region FloorWindow

        /// <summary>
        /// Forms and handles for the floor, line-edit, unit, menu, address, search and root
        /// windows; of the handles, only the root, floor and search ones can be replaced from
        /// outside.
        /// </summary>
        private Form _floorWindow;
        public Form FloorWindow => _floorWindow;

        #endregion FloorWindow

        #region LineEditWindow

        private Form _lineEditWindow;
        private FormHandle _lineEditWindowHandler;

        #endregion LineEditWindow

        #region UnitWindow

        private Form _unitWindow;

        public Form UnitWindow => _unitWindow;

        #endregion UnitWindow

        private MenuWindow _menuWindow;

        public MenuWindow MenuWindow => _menuWindow;

        private FormHandle _addressWindowHandler;
        public FormHandle AddressWindowHandler => _addressWindowHandler;

        private FormHandle _menuWindowHandle;
        public FormHandle MenuWindowHandle => _menuWindowHandle;

        private FormHandle s_searchWindowHandler;
        private FormHandle _floorWindowHandler;
        private FormHandle _unitWindowHandler;
        public FormHandle UnitWindowHandler => _unitWindowHandler;
        private FormHandle _rootWindowHandler;

        public RootWindow RootWindow;

        public FormHandle RootWindowHandler
        {
            get { return _rootWindowHandler; }
            set { _rootWindowHandler = value; }
        }


        public FormHandle LineWindowHandler => _lineEditWindowHandler;

        public FormHandle FloorWindowHandler
        {
            get { return _floorWindowHandler; }
            set { _floorWindowHandler = value; }
        }

        public FormHandle SearchWindowHandler
        {
            get { return s_searchWindowHandler; }
            set { s_searchWindowHandler = value; }
        }

        private MainPanel _mainPanel;
        public MainPanel MainPanel => _mainPanel;

        #endregion FormHandler

        #region ForRhino

        public RhinoView ActiveCADView => RhinoDoc.ActiveDoc.Views.ActiveView;

        #endregion ForRhino

        public bool IsEditMode = false;

        #region Refreshor
        /// <summary>
        /// Reloads the static shape collections, blocking on the two HTTP queries through Result.
        /// Linear spacing and orthogonal grid are fetched only when ShapeOutputBaseDto holds a
        /// non-default id for them. The two room core line collections are reloaded only if they
        /// were already non-null, and the remaining collections are always replaced.
        /// </summary>
        public static void RenewShape()
        {
            if (ShapeOutputBaseDto.LinearSpacingId != default)
            {
                LinearSpacing = PeldatroClientCommunication.HttpPostQueryAsync<LinearSpacingOutputDto>($"/concept/getlinearspacing").Result;
            }
            if (ShapeOutputBaseDto.OrthogonalGridId != default)
            {
                var grid = PeldatroClientCommunication.HttpPostQueryAsync<OrthogonalGridOutputDTO>($"/sketch/findorthogonalgrid").Result;
                OrthogonalGrid = grid;
            }
            SolidRailings = GetSolidRailings();
            SingleCoreLines = GetSingleCoreLines();
            DimensionLines = GetDimensionLines();
            FinishLayers = GetFinishLayers();
            if (SketchRoomCoreLines != null)
            {
                SketchRoomCoreLines = GetSketchRoomCoreLines();
            }
            if (SolidRoomCoreLines != null)
            {
                SolidRoomCoreLines = GetSolidRoomCoreLines();
            }
            DrawingInputs = GetDrawings();
            
        }

        private void RefreshLayerStandards()
        {
        }

        #endregion

        /// <summary>
        /// Removes the current linear spacing and its orthogonal grids from ShapeRepository only
        /// when a spacing id is set and the repository holds the spacing's Id. The grids are read
        /// from the stored spacing, so they go first and the spacing itself last.
        /// </summary>
        public void DeleteLinearSpacing()
        {
            if (ShapeOutputBaseDto.LinearSpacingId != default && ShapeRepository.ContainsKey(LinearSpacing.Id))
            {
                var oldLinearSpacing = ShapeRepository[LinearSpacing.Id] as LinearSpacingOutputDto;
                foreach (var grid in oldLinearSpacing.OrthogonalGrids)
                {
                    ShapeRepository.Remove(grid.Id);
                }
                ShapeRepository.Remove(LinearSpacing.Id);
            }
        }

        /// <summary>
        /// Centres the zooming view's camera target on the selected floor's location when the
        /// selection is a PhysicalFloor. Any other selection does nothing, and an exception is
        /// shown in a message box rather than thrown.
        /// </summary>
        public void EditLayer()
        {
            try
            {
                if (SelectedObject is PhysicalFloor floor)
                {
                    ZoomingView.SetCameraTarget(floor.Floor.Location, false);
                }
            }
            catch (Exception exc)
            {
                System.Windows.MessageBox.Show(exc.Message);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Zoning.Application.Contracts.DTOs;

namespace Peldatro.Plugin.UI.UserControls
{
    /// <summary>
    /// The navigation panel: the building's floors (FloorModel), the tabs (sketch, solid, zoning,
    /// documentation) and the trees of object kinds shown in them. What the user does here is
    /// raised through the static events that the workspace handles.
    /// </summary>
    public class Navigations : FrameworkElement
    {
        public Navigations()
        {
            Instance = this;
        }

        public static Navigations Instance { get; private set; }

        public static string WebHost { get; set; }

        public static List<FloorData> Floorlist => FloorModel.Floorlist;

        public static FloorData CurrentFloor => FloorModel.CurrentFloor;

        public static FloorData UpFloor => FloorModel.GetUpFloor(CurrentFloor);

        public static FloorData DownFloor => FloorModel.GetDownFloor(CurrentFloor);

        public static FloorData GetDownFloor(FloorData floor) => FloorModel.GetDownFloor(floor);

        public static List<FloorData> GetCurrentAndDownFloors() => FloorModel.GetCurrentAndDownFloors();

        /// <summary>
        /// Makes the floor current and tells the workspace.
        /// </summary>
        public static void SwitchFloor(FloorData floor)
        {
            FloorModel.CurrentFloor = floor;
            OnSwitchingFloor?.Invoke(floor);
        }

        /// <summary>
        /// The sketch tab's tree of object kinds (SketchObjectTree's menu items).
        /// </summary>
        public List<MenuItem> SketchNodes { get; set; } = new List<MenuItem>();

        public List<Node> SolidTypeNodes { get; set; } = new List<Node>();

        public DesignSpaceTabIndex SelectedTab { get; private set; } = DesignSpaceTabIndex.Sketch;

        public void SelectTab(DesignSpaceTabIndex tab)
        {
            SelectedTab = tab;
            TabItemChanged?.Invoke((int)tab);
        }

        /// <summary>
        /// Objects are drawn on the sketch and solid tabs only.
        /// </summary>
        public bool IsCanDraw() => SelectedTab == DesignSpaceTabIndex.Sketch || SelectedTab == DesignSpaceTabIndex.Solid;

        /// <summary>
        /// Whether the current floor shows the discipline's objects.
        /// </summary>
        public bool IsCanDraw(Discipline discipline)
        {
            var floor = CurrentFloor;
            return floor == null || discipline switch
            {
                Discipline.Architecture => floor.IsAcShow,
                Discipline.Structure => floor.IsStShow,
                _ => true
            };
        }

        /// <summary>
        /// Shows the discipline's objects on the current floor.
        /// </summary>
        public void Activate(Discipline discipline)
        {
            var floor = CurrentFloor;
            if (floor == null)
            {
                return;
            }

            if (discipline == Discipline.Architecture)
            {
                floor.IsAcShow = true;
                DisplayArchitectureFloor?.Invoke(floor);
            }
            else if (discipline == Discipline.Structure)
            {
                floor.IsStShow = true;
                DisplayStructureFloor?.Invoke(floor);
            }
        }

        /// <summary>
        /// Reads the building's floors from the gateway again, keeping the current one.
        /// </summary>
        public void RefreshFlooorData(long buildingId, FloorData currentFloor)
        {
            var floors = PeldatroClientCommunication.HttpGet<List<TypicalFloorsDto>>("/proj/buildings/myfloors") ?? new List<TypicalFloorsDto>();
            FloorModel.Load(floors.Where(f => f.BuildingId == buildingId || buildingId == 0), currentFloor?.Id ?? 0);
            Reload?.Invoke();
        }

        public static event Action<FloorData> OnSwitchingFloor;
        public static event Action Reload;
        public static event Action GetBuiliding;
        public static event Action<FloorData> DisplayArchitectureFloor;
        public static event Action<FloorData> DisplayStructureFloor;
        public static event Action<int> TabItemChanged;
        public static event Action<SheetSetDTO, int> LayoutDrawingDialogEvent;
        public static event Action<SheetSubSetDTO> ShowSubSet;
        public static event Action<List<DrawingDTO>> UpdateDrawings;
        public static event Action<SheetSubSetDTO> ToggleSubSet;
        public static event Action DelDocumentation;
        public static event Action<IShapeOutput> SelectDocumentationShape;
        public static event Action<DrawingDTO> OnSetHorizontalCamera;
        public static event Action<DrawingDTO> OnSetVerticalCamera;
        public static event Action<int> OnSolidFloorChecked;
        public static event Action OnRailsModeChecked;
        public static event Action OnSolidTypeChanged;
        public static event Action OnSketchTypeChanged;
        public static event Action<BuildingZoneOutputDTO> OnInitZoning;
        public static event Action<long, long> OnZoningSelected;
        public static event Action MergeOuterCladding;
        public static event Action SketchFilter;
        public static event Action<object> OnSketchSlected;
        public static event Action NewFacadeVersion;
        public static event Action<string> DeleteFacadeVersion;
        public static event Action<string> ApplyFacadeVersion;
    }
}

/*
 * Builds the navigation panel: a toolbar, the floor list and four tabs, and turns what the user
 * does in them into static events for the workspace to handle. Floor state is not kept here but in
 * the static FloorModel, which the static members forward to; SwitchFloor reaches the panel
 * through Instance, set by the last panel built. The constructor fills the trees from
 * NavigationTrees, subscribes to LoadProjects and Events, and loads the open building's floors.
 * Facade versions, zones and sheet sets are read from the workspace's shapes or the gateway each
 * time a tab, button or event asks for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Sketch.UI;
using Peldatro.Solid.Application.Contracts.Dtos.Cladding;
using Peldatro.Zoning.Application.Contracts.DTOs;
using MenuItem = Peldatro.Plugin.Common.MenuItem;

namespace Peldatro.Plugin.UI.UserControls
{
    /// <summary>
    /// The navigation panel: the building's floors (FloorModel), the tabs (sketch, solid, zoning,
    /// documentation) and the trees of object kinds shown in them. What the user does here is
    /// raised through the static events that the workspace handles.
    /// </summary>
    public class Navigations : UserControl
    {
        private readonly ListBox _floors = new ListBox();
        private readonly TabControl _tabs = new TabControl();
        private readonly TreeView _sketchTree = new TreeView();
        private readonly TreeView _solidTree = new TreeView();
        /// <summary>
        /// Holds the facade version strings as its ItemsSource, set by ShowFacades; the delete and
        /// apply buttons read SelectedItem as a string.
        /// </summary>
        private readonly ListBox _facades = new ListBox();
        private readonly TreeView _zoning = new TreeView();
        /// <summary>
        /// Three levels of items: the tags are SheetSetDTO at the top, SheetSubSetDTO below them
        /// and DrawingDTO at the leaves; Chosen, the 布图 button and SheetSets rely on this layering.
        /// </summary>
        private readonly TreeView _documentation = new TreeView();

        /// <summary>
        /// Fills the trees, reads the open building's floors (the building of UserLogInfos) and
        /// raises FloorViewer.LoadFloorOver, on which the workspace connects the hubs and loads the
        /// shapes.
        /// </summary>
        public Navigations()
        {
            // Set before anything else so the static SwitchFloor can reach this panel; building a
            // second panel replaces it.
            Instance = this;
            // The nodes must exist before SketchTab and SolidTab run, as both iterate them;
            // SolidTab also needs a 附属构件 node with a Rails child, or First throws.
            SketchNodes = NavigationTrees.SketchNodes();
            SolidTypeNodes = NavigationTrees.SolidTypeNodes();
            _tabs.Items.Add(new TabItem { Header = "草图", Content = SketchTab() });
            _tabs.Items.Add(new TabItem { Header = "实体", Content = SolidTab() });
            _tabs.Items.Add(new TabItem { Header = "空间分区", Content = ZoningTab() });
            _tabs.Items.Add(new TabItem { Header = "图纸", Content = DocumentationTab() });
            // SelectTab casts SelectedIndex to DesignSpaceTabIndex, so the four tabs must be added
            // in the enum's order. The index is set before the handler below is attached, so no
            // SelectTab runs for the first tab; SelectedTab already starts as Sketch.
            _tabs.SelectedIndex = (int)DesignSpaceTabIndex.Sketch;
            _tabs.SelectionChanged += (s, e) =>
            {
                // The lists inside the tabs raise the same routed event.
                if (e.OriginalSource == _tabs)
                {
                    SelectTab((DesignSpaceTabIndex)_tabs.SelectedIndex);
                }
            };
            _floors.SelectionChanged += (s, e) =>
            {
                // ShowFloors and SwitchFloor set the selection in code, which raises this event
                // too; comparing with CurrentFloor keeps those from raising OnSwitchingFloor
                // again, and a cleared list yields no ListBoxItem at all.
                if ((_floors.SelectedItem as ListBoxItem)?.Tag is FloorData floor && floor != CurrentFloor)
                {
                    SwitchFloor(floor);
                }
            };
            // These dialogs are modal; only the CAD import below is shown without blocking.
            var buildings = Dialogs.Command("打开楼栋", () => Dialogs.InWindow("打开楼栋", new LoadProjects()).ShowDialog());
            var refresh = Dialogs.Command("刷新楼层", () =>
            {
                // The current floor is passed in so its Id can be kept; GetBuiliding is raised
                // once the rows have been rebuilt.
                RefreshFlooorData(UserLogInfos.GetInfos().BuildingId, CurrentFloor);
                GetBuiliding?.Invoke();
            });
            var editFloors = Dialogs.Command("编辑楼层", () => Dialogs.InWindow("编辑楼层", new EditFloor()).ShowDialog());
            var importBuilding = Dialogs.Command("导入楼栋", () => Dialogs.InWindow("导入楼栋", new SelectProject()).ShowDialog());
            var importCad = Dialogs.Command("从CAD导入", () => new ImportFromCAD().Show());
            Content = new StackPanel { Children = { new StackPanel { Orientation = Orientation.Horizontal, Children = { buildings, refresh, editFloors, importBuilding, importCad } }, _floors, _tabs } };
            // A building chosen in LoadProjects: the workspace switches the hubs and reloads, the
            // panel loads that building's floors.
            LoadProjects.OnLoaded += (s, building) => LoadBuilding(building);
            // The facade versions are read again as the workspace draws or deletes a facade.
            Events.OnFacadeNew += facade => ShowFacades();
            // Subscribed as a method group, so the shape being deleted arrives as ShowFacades'
            // argument and is left out of the list; the OnFacadeNew lambda above drops its
            // argument, so nothing is left out there.
            Events.OnFacadeDelete += ShowFacades;
            // The sheet sets are read again once the workspace has changed a camera or a drawing;
            // a subset's and a drawing's 编辑 buttons (property panel) act as 布图 and the cameras.
            Events.OnDrawingChange += () => Dispatcher.BeginInvoke(new Action(ShowDocumentation));
            Events.OnEditSheet += EditSheet;
            Events.OnEditCamera += EditCamera;
            // Runs at construction, so the floors are loaded and FloorViewer has been called
            // before the panel is first shown.
            LoadBuilding(UserLogInfos.GetInfos().BuildingId);
        }

        public static Navigations Instance { get; private set; }

        public static string WebHost { get; set; }

        /// <summary>
        /// These static members only forward to FloorModel, which holds the floor list and the
        /// current floor for every caller.
        /// </summary>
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
            // The model changes first, so the list selection made next finds floor == CurrentFloor
            // in the SelectionChanged handler and does not recurse; the event comes last, once
            // both agree. With no panel, only the model changes and the event is raised.
            FloorModel.CurrentFloor = floor;
            Instance?.SelectCurrentFloor();
            OnSwitchingFloor?.Invoke(floor);
        }

        /// <summary>
        /// The sketch tab's tree of object kinds (SketchObjectTree's menu items).
        /// </summary>
        public List<MenuItem> SketchNodes { get; set; } = new List<MenuItem>();

        public List<Node> SolidTypeNodes { get; set; } = new List<Node>();

        /// <summary>
        /// Starts as Sketch to match the tab selected in the constructor; only SelectTab changes
        /// it.
        /// </summary>
        public DesignSpaceTabIndex SelectedTab { get; private set; } = DesignSpaceTabIndex.Sketch;

        public void SelectTab(DesignSpaceTabIndex tab)
        {
            SelectedTab = tab;
            // Entering the solid tab rereads the facade versions; entering the zoning tab shows
            // the first building zone among the shapes, or an empty tree when there is none.
            if (tab == DesignSpaceTabIndex.Solid)
            {
                ShowFacades();
            }
            else if (tab == DesignSpaceTabIndex.SpacePartitioning)
            {
                ShowZoning(Shapes().OfType<BuildingZoneOutputDTO>().FirstOrDefault());
            }

            // Raised for every tab, after the panel has updated, with the tab's index as an int.
            TabItemChanged?.Invoke((int)tab);
        }

        /// <summary>
        /// Objects are drawn on the sketch and solid tabs only.
        /// </summary>
        public bool IsCanDraw() => SelectedTab == DesignSpaceTabIndex.Sketch || SelectedTab == DesignSpaceTabIndex.Solid;

        /// <summary>
        /// Whether the current floor shows the discipline's objects unlocked.
        /// </summary>
        public bool IsCanDraw(Discipline discipline)
        {
            var floor = CurrentFloor;
            // With no current floor every discipline may draw. A null IsAcShow or IsStShow is the
            // filled box, shown unlocked; true (ticked, shown locked) or false (hidden) gives
            // false. Disciplines other than these two are never blocked.
            return floor == null || discipline switch
            {
                Discipline.Architecture => floor.IsAcShow == null,
                Discipline.Structure => floor.IsStShow == null,
                _ => true
            };
        }

        /// <summary>
        /// Shows the discipline's objects on the current floor, unlocked.
        /// </summary>
        public void Activate(Discipline discipline)
        {
            var floor = CurrentFloor;
            if (floor == null)
            {
                return;
            }

            // Only architecture and structure have a flag; for any other discipline the rows are
            // just rebuilt.
            if (discipline == Discipline.Architecture)
            {
                floor.IsAcShow = null;
                DisplayArchitectureFloor?.Invoke(floor);
            }
            else if (discipline == Discipline.Structure)
            {
                floor.IsStShow = null;
                DisplayStructureFloor?.Invoke(floor);
            }

            // Rebuilds the rows so the discipline's box shows its new filled state.
            ShowFloors();
        }

        /// <summary>
        /// Reads the building's floors from the gateway again, keeping the current one.
        /// </summary>
        public void RefreshFlooorData(long buildingId, FloorData currentFloor)
        {
            // With no current floor, the Id passed is 0.
            FloorModel.Load(ReadFloors(buildingId), currentFloor?.Id ?? 0);
            ShowFloors();
        }

        /// <summary>
        /// Loads the building's floors, the lowest current, and raises FloorViewer.LoadFloorOver.
        /// </summary>
        private void LoadBuilding(long buildingId)
        {
            // Passes 0 rather than the current floor's Id, unlike RefreshFlooorData, so the
            // previous current floor is not carried over to the newly loaded building.
            FloorViewer.LoadFloors(ReadFloors(buildingId), 0);
            ShowFloors();
        }

        private static IEnumerable<TypicalFloorsDto> ReadFloors(long buildingId)
        {
            // The gateway returns the floors of all the user's buildings, and this building's
            // floors are picked here; buildingId 0 keeps them all. A null reply reads as no
            // floors. The request runs at once, but the filter runs only when the caller
            // enumerates.
            var floors = PeldatroClientCommunication.HttpGet<List<TypicalFloorsDto>>("/proj/buildings/myfloors") ?? new List<TypicalFloorsDto>();
            return floors.Where(f => f.BuildingId == buildingId || buildingId == 0);
        }

        /// <summary>
        /// Copies the workspace's shapes into an array, so the filters run over a snapshot;
        /// Workspace.Instance must already exist.
        /// </summary>
        private static IShapeOutput[] Shapes() => Workspace.Instance.Shapes.ToArray();

        /// <summary>
        /// A row a floor: choosing it makes it current; its architecture and structure boxes are
        /// empty when hidden, ticked when shown locked and filled when shown unlocked.
        /// </summary>
        private void ShowFloors()
        {
            // The rows are rebuilt from scratch each time; each lambda captures its own floor and
            // check box.
            _floors.Items.Clear();
            foreach (var floor in Floorlist)
            {
                var architecture = new CheckBox { Content = "建筑", IsThreeState = true, IsChecked = floor.IsAcShow };
                // With IsThreeState, a click goes false → true → null → false, that is hidden →
                // shown locked → shown unlocked → hidden; the new state is written to the floor
                // before the display event is raised.
                architecture.Click += (s, e) =>
                {
                    floor.IsAcShow = architecture.IsChecked;
                    DisplayArchitectureFloor?.Invoke(floor);
                };
                var structure = new CheckBox { Content = "结构", IsThreeState = true, IsChecked = floor.IsStShow };
                structure.Click += (s, e) =>
                {
                    floor.IsStShow = structure.IsChecked;
                    DisplayStructureFloor?.Invoke(floor);
                };
                var row = new StackPanel { Orientation = Orientation.Horizontal, Children = { new TextBlock { Text = floor.Name, Width = 120 }, architecture, structure } };
                _floors.Items.Add(new ListBoxItem { Tag = floor, Content = row });
            }

            // Clearing the items drops the selection, so it is set again here.
            SelectCurrentFloor();
        }

        private void SelectCurrentFloor()
        {
            // Matches by reference: after FloorModel.Load replaces the floor objects, the current
            // floor must be one of the new ones, or no row is selected.
            _floors.SelectedItem = _floors.Items.OfType<ListBoxItem>().FirstOrDefault(x => x.Tag == CurrentFloor);
        }

        /// <summary>
        /// The object kinds with check boxes (shown kinds), the chosen kind's shapes selected, and
        /// the filter.
        /// </summary>
        private UIElement SketchTab()
        {
            foreach (var node in SketchNodes)
            {
                _sketchTree.Items.Add(SketchItem(node));
            }

            // Only items tagged with a MenuItem raise OnSketchSlected; every item built by
            // SketchItem has one.
            _sketchTree.SelectedItemChanged += (s, e) =>
            {
                if ((_sketchTree.SelectedItem as TreeViewItem)?.Tag is MenuItem node)
                {
                    OnSketchSlected?.Invoke(node);
                }
            };
            // The filter button only raises SketchFilter; the tree itself does no filtering.
            return new StackPanel { Children = { Dialogs.Command("筛选", () => SketchFilter?.Invoke()), _sketchTree } };
        }

        private TreeViewItem SketchItem(MenuItem node)
        {
            var check = new CheckBox { Content = node.Name, IsChecked = node.IsSelected };
            var item = new TreeViewItem { Header = check, Tag = node };
            check.Click += (s, e) =>
            {
                // ShowChecks then rereads the boxes of this item's descendants from their nodes,
                // so whatever Select changed below the node is shown; the item's own box and its
                // ancestors are not reread.
                NavigationTrees.Select(new[] { node }, check.IsChecked == true);
                ShowChecks(item);
                OnSketchTypeChanged?.Invoke();
            };
            foreach (var child in node.Children)
            {
                item.Items.Add(SketchItem(child));
            }

            return item;
        }

        /// <summary>
        /// Which floors show solids, the solid kinds, the rails' simple and detailed bodies, the
        /// outer cladding and the facade versions.
        /// </summary>
        private UIElement SolidTab()
        {
            var panel = new StackPanel();
            var floorChecks = new[] { "当前楼层", "当前及以下楼层", "整栋楼" };
            for (var i = 0; i < floorChecks.Length; i++)
            {
                // A for loop shares one loop variable across all its iterations, so each radio
                // captures its own copy; indices 0, 1 and 2 mean current floor, current and lower
                // floors, and whole building.
                var index = i;
                // The whole building is checked in the initializer, before Checked is hooked, so
                // no event is raised at startup.
                var radio = new RadioButton { Content = floorChecks[i], GroupName = "SolidFloor", IsChecked = i == 2 };
                radio.Checked += (s, e) => OnSolidFloorChecked?.Invoke(index);
                panel.Children.Add(radio);
            }

            foreach (var node in SolidTypeNodes)
            {
                _solidTree.Items.Add(SolidItem(node));
            }

            panel.Children.Add(_solidTree);
            var rails = SolidTypeNodes.First(x => x.NodeName == "附属构件").Nodes.First(x => x.EnglishName == "Rails");
            var simple = new CheckBox { Content = "栏杆简模", IsChecked = rails.IsSimpleMode };
            simple.Click += (s, e) =>
            {
                // The simple and detailed flags are set separately, so both or neither can be on;
                // each click raises OnRailsModeChecked.
                rails.IsSimpleMode = simple.IsChecked == true;
                OnRailsModeChecked?.Invoke();
            };
            var detailed = new CheckBox { Content = "栏杆精模", IsChecked = rails.IsDetailedMode };
            detailed.Click += (s, e) =>
            {
                rails.IsDetailedMode = detailed.IsChecked == true;
                OnRailsModeChecked?.Invoke();
            };
            panel.Children.Add(simple);
            panel.Children.Add(detailed);
            panel.Children.Add(Dialogs.Command("计算外围装饰", () => Dialogs.InWindow("计算外围装饰", new SelectFloor()).ShowDialog()));
            panel.Children.Add(Dialogs.Command("合并外围装饰", () => MergeOuterCladding?.Invoke()));
            panel.Children.Add(_facades);
            panel.Children.Add(Dialogs.Command("新建外立面版本", () => NewFacadeVersion?.Invoke()));
            panel.Children.Add(Dialogs.Command("删除外立面版本", () =>
            {
                // Delete and apply do nothing when no version is selected.
                if (_facades.SelectedItem is string version)
                {
                    DeleteFacadeVersion?.Invoke(version);
                }
            }));
            panel.Children.Add(Dialogs.Command("应用外立面版本", () =>
            {
                if (_facades.SelectedItem is string version)
                {
                    ApplyFacadeVersion?.Invoke(version);
                    // The list is read again after the handler has applied the version.
                    ShowFacades();
                }
            }));
            return panel;
        }

        /// <summary>
        /// The facade versions among the shapes, less one being deleted (the workspace tells of it
        /// before it is gone); the workspace may tell from another thread.
        /// </summary>
        private void ShowFacades(IShapeOutput deleted = null)
        {
            // The versions are gathered on the calling thread; only the assignment is posted to
            // the UI thread, so the list changes after this method returns.
            var versions = Shapes().OfType<FacadeOutputDTO>().Where(x => x.Id != deleted?.Id).Select(x => x.Version).ToList();
            Dispatcher.BeginInvoke(new Action(() => _facades.ItemsSource = versions));
        }

        private TreeViewItem SolidItem(Node node)
        {
            var check = new CheckBox { Content = node.NodeName, IsChecked = node.IsSelected };
            var item = new TreeViewItem { Header = check, Tag = node };
            check.Click += (s, e) =>
            {
                NavigationTrees.Select(new[] { node }, check.IsChecked == true);
                ShowChecks(item);
                OnSolidTypeChanged?.Invoke();
            };
            foreach (var child in node.Nodes)
            {
                item.Items.Add(SolidItem(child));
            }

            return item;
        }

        private static void ShowChecks(ItemsControl items)
        {
            // Every item must carry a MenuItem or a Node, or the cast fails; the recursion walks
            // the whole subtree below the given control.
            foreach (TreeViewItem item in items.Items)
            {
                ((CheckBox)item.Header).IsChecked = item.Tag is MenuItem menu ? menu.IsSelected : ((Node)item.Tag).IsSelected;
                ShowChecks(item);
            }
        }

        /// <summary>
        /// The building's zones (its zone among the workspace's shapes): made by the zoning
        /// service on request (IZoningService.CreateBuildingSuiteZoneAsync, named in the gateway's
        /// style) and drawn, and the chosen one selected on its floor.
        /// </summary>
        private UIElement ZoningTab()
        {
            _zoning.SelectedItemChanged += (s, e) =>
            {
                if ((_zoning.SelectedItem as TreeViewItem)?.Tag is ZoningMenuDTO menu)
                {
                    // Passes the menu's Id and its zone's TypicalFloorId, or 0 when the menu has
                    // no zone object.
                    OnZoningSelected?.Invoke(menu.Id, menu.ZoneObject?.TypicalFloorId ?? 0);
                }
            };
            // An async lambda passed as an Action: nothing awaits it, so its exceptions are caught
            // inside; after the await it continues on the UI thread's context, so ShowZoning can
            // update the tree.
            var init = Dialogs.Command("初始化分区", async () =>
            {
                try
                {
                    var building = await PeldatroClientCommunication.HttpPostAsync<BuildingZoneOutputDTO>($"/zoning/createbuildingsuitezone?buildingId={UserLogInfos.GetInfos().BuildingId}", null);
                    // A null reply leaves both the tree and the workspace as they were.
                    if (building != null)
                    {
                        OnInitZoning?.Invoke(building);
                        ShowZoning(building);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
            });
            return new StackPanel { Children = { init, _zoning } };
        }

        private void ShowZoning(BuildingZoneOutputDTO building)
        {
            _zoning.Items.Clear();
            if (building != null)
            {
                // The building fills one root menu, so the tree has a single top item that holds
                // the rest.
                var root = new ZoningMenuDTO();
                building.AppendZoningMenuWithChildren(root);
                _zoning.Items.Add(ZoningItem(root));
            }
        }

        private static TreeViewItem ZoningItem(ZoningMenuDTO menu)
        {
            var item = new TreeViewItem { Header = menu.Name, Tag = menu };
            (menu.Children ?? new List<ZoningMenuDTO>()).ForEach(x => item.Items.Add(ZoningItem(x)));
            return item;
        }

        /// <summary>
        /// The building's sheet sets, their subsets and drawings: choosing a subset shows it,
        /// choosing a drawing selects it; the buttons act on the chosen subset or drawing.
        /// </summary>
        private UIElement DocumentationTab()
        {
            _documentation.SelectedItemChanged += (s, e) =>
            {
                // Choosing a sheet set raises nothing; only subsets and drawings do.
                if (Chosen() is SheetSubSetDTO subSet)
                {
                    ToggleSubSet?.Invoke(subSet);
                }
                else if (Chosen() is DrawingDTO drawing)
                {
                    SelectDocumentationShape?.Invoke(drawing.GetOutputDTO());
                }
            };
            var layout = Dialogs.Command("布图", () =>
            {
                // 布图 needs a subset whose parent item holds its sheet set; the index raised is the
                // subset's position in that set's SubSets.
                if (Chosen() is SheetSubSetDTO subSet && ((_documentation.SelectedItem as TreeViewItem)?.Parent as TreeViewItem)?.Tag is SheetSetDTO sheetSet)
                {
                    LayoutDrawingDialogEvent?.Invoke(sheetSet, sheetSet.SubSets.IndexOf(subSet));
                }
            });
            var show = Dialogs.Command("显示", () =>
            {
                if (Chosen() is SheetSubSetDTO subSet)
                {
                    ShowSubSet?.Invoke(subSet);
                }
            });
            var update = Dialogs.Command("更新", () =>
            {
                // A subset sends all its drawings (nothing when its list is null), a drawing sends
                // a one-item list, and anything else sends nothing.
                var drawings = Chosen() is SheetSubSetDTO subSet ? subSet.Drawings : Chosen() is DrawingDTO drawing ? new List<DrawingDTO> { drawing } : null;
                if (drawings != null)
                {
                    UpdateDrawings?.Invoke(drawings);
                }
            });
            var horizontal = Dialogs.Command("平面相机", () =>
            {
                if (Chosen() is DrawingDTO drawing)
                {
                    OnSetHorizontalCamera?.Invoke(drawing);
                }
            });
            var vertical = Dialogs.Command("立面相机", () =>
            {
                if (Chosen() is DrawingDTO drawing)
                {
                    OnSetVerticalCamera?.Invoke(drawing);
                }
            });
            // 删除 raises DelDocumentation with no argument, whatever is chosen.
            var buttons = new WrapPanel { Children = { Dialogs.Command("读取图纸集", ShowDocumentation), layout, show, update, Dialogs.Command("删除", () => DelDocumentation?.Invoke()), horizontal, vertical } };
            return new StackPanel { Children = { buttons, _documentation } };
        }

        /// <summary>
        /// The chosen item's tag, or null when nothing is chosen.
        /// </summary>
        private object Chosen() => (_documentation.SelectedItem as TreeViewItem)?.Tag;

        /// <summary>
        /// Reads the building's sheet set of each kind from the gateway.
        /// </summary>
        private void ShowDocumentation()
        {
            // Runs on the calling thread and blocks on one request per SheetSetType; the
            // OnDrawingChange handler posts it to the UI thread, which owns the tree.
            _documentation.Items.Clear();
            var buildingId = UserLogInfos.GetInfos().BuildingId;
            foreach (SheetSetType type in Enum.GetValues(typeof(SheetSetType)))
            {
                SheetSetDTO sheetSet;
                try
                {
                    // A failing request is logged and only that kind is skipped; a null reply is
                    // skipped as well.
                    sheetSet = PeldatroClientCommunication.HttpGet<SheetSetDTO>($"/documentation/sheetset/get?buildingId={buildingId}&sheetSetType={(int)type}");
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    continue;
                }

                if (sheetSet == null)
                {
                    continue;
                }

                // A set without a name is headed by its type's name; null subset or drawing lists
                // give no children.
                var setItem = new TreeViewItem { Header = sheetSet.Name ?? type.ToName(), Tag = sheetSet };
                foreach (var subSet in sheetSet.SubSets ?? new List<SheetSubSetDTO>())
                {
                    var subSetItem = new TreeViewItem { Header = subSet.SheetSubSetTypeName, Tag = subSet };
                    (subSet.Drawings ?? new List<DrawingDTO>()).ForEach(x => subSetItem.Items.Add(new TreeViewItem { Header = x.Name, Tag = x }));
                    setItem.Items.Add(subSetItem);
                }

                _documentation.Items.Add(setItem);
            }
        }

        /// <summary>
        /// The subset's layout, as 布图 opens it.
        /// </summary>
        private void EditSheet(IShapeInput subSet)
        {
            // Matched by Id, as the input is an IShapeInput rather than the tree's DTO.
            var sheetSet = SheetSets().FirstOrDefault(x => x.SubSets.Any(s => s.Id == subSet.Id));
            if (sheetSet != null)
            {
                LayoutDrawingDialogEvent?.Invoke(sheetSet, sheetSet.SubSets.FindIndex(s => s.Id == subSet.Id));
            }
        }

        /// <summary>
        /// The drawing's camera, as the camera buttons set it: horizontal for a plan, vertical for
        /// the other kinds.
        /// </summary>
        private void EditCamera(IShapeInput input)
        {
            var drawing = SheetSets().SelectMany(x => x.SubSets).SelectMany(x => x.Drawings ?? new List<DrawingDTO>()).FirstOrDefault(x => x.Id == input.Id);
            if (drawing != null)
            {
                // The five plan kinds get the horizontal camera; every other type gets the
                // vertical one.
                var plan = drawing.Type is DrawingType.FloorPlan or DrawingType.StruFloorPlan or DrawingType.MasonryPlan or DrawingType.EnlargedPlan or DrawingType.EnlargedStairPlan;
                (plan ? OnSetHorizontalCamera : OnSetVerticalCamera)?.Invoke(drawing);
            }
        }

        /// <summary>
        /// The sheet sets of the tree, read first if it is empty.
        /// </summary>
        private IEnumerable<SheetSetDTO> SheetSets()
        {
            // The gateway is read only while the tree is empty; if every request failed, the tree
            // stays empty and is read again on each call.
            if (_documentation.Items.Count == 0)
            {
                ShowDocumentation();
            }

            // Sets with a null SubSets list are left out, so callers can search the subsets
            // without a null check.
            return _documentation.Items.OfType<TreeViewItem>().Select(x => (SheetSetDTO)x.Tag).Where(x => x.SubSets != null);
        }

        /// <summary>
        /// Static events: their handlers stay attached across panels, and each is raised with
        /// ?.Invoke, so with no subscriber nothing happens.
        /// </summary>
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

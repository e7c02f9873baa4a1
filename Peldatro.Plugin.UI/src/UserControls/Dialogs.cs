using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using Peldatro.Common;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Project.Application.Contracts.Dtos;

namespace Peldatro.Plugin.UI.UserControls
{
    /// <summary>
    /// The frame of the plain dialogs: their controls above a confirm and a cancel button.
    /// </summary>
    public static class Dialogs
    {
        /// <summary>
        /// Confirming runs ok, then closes the owner's window; cancelling closes it.
        /// </summary>
        public static UIElement WithButtons(FrameworkElement owner, UIElement content, Action ok, string okText = "确定")
        {
            var confirm = new Button { Content = okText, IsDefault = true };
            var cancel = new Button { Content = "取消", IsCancel = true };
            confirm.Click += (s, e) =>
            {
                ok();
                Close(owner);
            };
            cancel.Click += (s, e) => Close(owner);
            return new StackPanel { Children = { content, new StackPanel { Orientation = Orientation.Horizontal, Children = { confirm, cancel } } } };
        }

        /// <summary>
        /// Shows the controls in a modal window; true when the user confirms.
        /// </summary>
        public static bool Ask(string title, params UIElement[] controls)
        {
            var window = InWindow(title, null);
            window.Content = WithButtons(window, Stack(controls), () => window.DialogResult = true);
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// A window sized to its content, in the middle of the screen.
        /// </summary>
        public static Window InWindow(string title, UIElement content)
        {
            return new Window { Title = title, Content = content, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterScreen };
        }

        /// <summary>
        /// A button that runs click.
        /// </summary>
        public static Button Command(string text, Action click)
        {
            var button = new Button { Content = text };
            button.Click += (s, e) => click();
            return button;
        }

        /// <summary>
        /// The buildings of the current project (the one the sign-in stored) and the one open.
        /// </summary>
        public static (ProjectDto project, List<BuildingDto> buildings, UserLogInfos open) Buildings()
        {
            var project = Cookies.GetCurrProject();
            return (project, project?.Buildings ?? new List<BuildingDto>(), UserLogInfos.GetInfos());
        }

        /// <summary>
        /// A building's typical floors, each with its storeys.
        /// </summary>
        public static List<TypicalFloorsDto> Floors(long buildingId) => PeldatroClientCommunication.HttpGet<List<TypicalFloorsDto>>($"/proj/buildings/{buildingId}/floorsdetail") ?? new List<TypicalFloorsDto>();

        public static StackPanel Stack(IEnumerable<UIElement> children, Orientation orientation = Orientation.Vertical)
        {
            var panel = new StackPanel { Orientation = orientation };
            foreach (var child in children)
            {
                panel.Children.Add(child);
            }

            return panel;
        }

        private static void Close(FrameworkElement owner)
        {
            var window = Window.GetWindow(owner);
            if (window != null && window.IsVisible)
            {
                window.Close();
            }
        }
    }

    /// <summary>
    /// Picks the floors whose outer cladding is computed: a check box for each floor of the
    /// building, the current one checked.
    /// </summary>
    public class SelectFloor : UserControl
    {
        public SelectFloor()
        {
            var checks = FloorModel.Floorlist.Select(f => new CheckBox { Content = f.Name, Tag = f.Id, IsChecked = f.Id == FloorModel.CurrentFloor?.Id }).ToList();
            Content = Dialogs.WithButtons(this, Dialogs.Stack(checks), () => Compute(checks.Where(c => c.IsChecked == true).Select(c => (long)c.Tag).ToList()), "计算");
        }

        public static void Compute(List<long> floorIds) => ComputeOuterCladding?.Invoke(floorIds);

        public static event Action<List<long>> ComputeOuterCladding;
    }

    /// <summary>
    /// The project and building list; choosing a building raises OnLoaded with the building that
    /// was open and the chosen one, which becomes the open building of the signed-in user.
    /// </summary>
    public class LoadProjects : UserControl
    {
        public LoadProjects()
        {
            var (project, buildings, open) = Dialogs.Buildings();
            var list = new ListBox { MinWidth = 240, MaxHeight = 400 };
            buildings.ForEach(b => list.Items.Add(new ListBoxItem { Content = project.Name + " / " + b.Name, Tag = b, IsSelected = b.Id == open.BuildingId }));
            Content = Dialogs.WithButtons(this, list, () =>
            {
                if ((list.SelectedItem as ListBoxItem)?.Tag is BuildingDto building && building.Id != open.BuildingId)
                {
                    UserLogInfos.SetInfos(new UserLogInfos(open.UserId, open.UserName, project.Id, project.Name, building.Id, building.Name, open.IsMyProject));
                    Load(open.BuildingId, building.Id);
                }
            }, "打开");
        }

        public static void Load(long currentBuildingId, long switchBuildingId) => OnLoaded?.Invoke(currentBuildingId, switchBuildingId);

        public static event Action<long, long> OnLoaded;
    }

    /// <summary>
    /// Edits the building's floors (their names and heights); saving sends them to the gateway and
    /// raises FloorsChanged.
    /// </summary>
    public class EditFloor : UserControl
    {
        public EditFloor()
        {
            var buildingId = UserLogInfos.GetInfos().BuildingId;
            var floors = Dialogs.Floors(buildingId);
            var rows = floors.Select(f => (floor: f, name: new TextBox { Text = f.Name, Width = 120 }, height: new TextBox { Text = f.Height.ToString(), Width = 80 })).ToList();
            var grid = Dialogs.Stack(rows.Select(r => Dialogs.Stack(new UIElement[] { r.name, r.height }, Orientation.Horizontal)));
            Content = Dialogs.WithButtons(this, grid, async () =>
            {
                try
                {
                    await PeldatroClientCommunication.HttpPutAsync("/proj/buildings/updatetypicalfloors", new TypicalFloorsUpdationDto
                    {
                        BuildingId = buildingId,
                        FloorsNum = floors.Sum(f => f.PhysicalFloors?.Count ?? f.NumberOfFloor),
                        TypicalFloors = rows.Select(r => new TypicalFloorUpdationDto
                        {
                            Id = r.floor.Id,
                            Name = r.name.Text,
                            Type = r.floor.Type,
                            Height = int.TryParse(r.height.Text, out var height) ? height : r.floor.Height,
                            PhysicalFloorIds = r.floor.PhysicalFloors?.Select(p => p.Id).ToList() ?? new List<long>()
                        }).ToList()
                    });
                    Save();
                }
                catch (HttpRequestException e)
                {
                    MessageBox.Show(e.Message);
                }
            }, "保存");
        }

        public static void Save() => FloorsChanged?.Invoke();

        public static event Action FloorsChanged;
    }

    /// <summary>
    /// The CAD import dialog: the name of the drawing to read and the kinds of element to make
    /// from it, or the grid; each read raises OnImportFromCAD and the dialog stays open.
    /// </summary>
    public class ImportFromCAD : Window
    {
        public ImportFromCAD()
        {
            Title = "从CAD导入";
            SizeToContent = SizeToContent.WidthAndHeight;
            var name = new TextBox { MinWidth = 160 };
            var kinds = new[] { "墙", "门窗", "房间", "剪力墙", "梁" }.Select(k => new CheckBox { Content = k, IsChecked = true }).ToArray();
            var read = new Button { Content = "读取" };
            var grid = new Button { Content = "读取轴网" };
            read.Click += (s, e) => Import(new ImportFromCADModel
            {
                Name = name.Text,
                WallChecked = kinds[0].IsChecked == true,
                WallOpeningChecked = kinds[1].IsChecked == true,
                RoomChecked = kinds[2].IsChecked == true,
                ShearWallChecked = kinds[3].IsChecked == true,
                BeamChecked = kinds[4].IsChecked == true
            });
            grid.Click += (s, e) => Import(new ImportFromCADModel { Name = "轴网" });
            Content = Dialogs.Stack(new UIElement[] { name, Dialogs.Stack(kinds, Orientation.Horizontal), Dialogs.Stack(new[] { read, grid }, Orientation.Horizontal) });
        }

        public static void Import(ImportFromCADModel model) => OnImportFromCAD?.Invoke(model);

        public static event Action<ImportFromCADModel> OnImportFromCAD;
    }

    /// <summary>
    /// Picks another building of the project and, for each of its floors to copy, the floor of
    /// this building it is copied onto.
    /// </summary>
    public class SelectProject : UserControl
    {
        public SelectProject()
        {
            var (_, buildings, open) = Dialogs.Buildings();
            var list = new ComboBox();
            buildings.Where(b => b.Id != open.BuildingId).ToList().ForEach(b => list.Items.Add(new ComboBoxItem { Content = b.Name, Tag = b.Id }));
            var floors = new StackPanel();
            var rows = new List<(TypicalFloorsDto floor, CheckBox copy, ComboBox destination)>();
            list.SelectionChanged += (s, e) =>
            {
                floors.Children.Clear();
                rows.Clear();
                foreach (var floor in Dialogs.Floors((long)((ComboBoxItem)list.SelectedItem).Tag))
                {
                    var destination = new ComboBox();
                    FloorModel.Floorlist.ForEach(f => destination.Items.Add(new ComboBoxItem { Content = f.Name, Tag = f, IsSelected = f.Name == floor.Name }));
                    var copy = new CheckBox { Content = floor.Name, IsChecked = destination.SelectedItem != null };
                    rows.Add((floor, copy, destination));
                    floors.Children.Add(Dialogs.Stack(new UIElement[] { copy, new TextBlock { Text = " → " }, destination }, Orientation.Horizontal));
                }
            };
            Content = Dialogs.WithButtons(this, Dialogs.Stack(new UIElement[] { list, floors }), () =>
            {
                if (list.SelectedItem is ComboBoxItem building)
                {
                    Import((long)building.Tag, rows.Where(r => r.copy.IsChecked == true && r.destination.SelectedItem != null).Select(r =>
                    {
                        var destination = (FloorData)((ComboBoxItem)r.destination.SelectedItem).Tag;
                        return new CopyFloorModel { SourceFloorId = r.floor.Id, DestinationFloorId = destination.Id, DestinationFloorName = destination.Name };
                    }).ToList());
                }
            }, "导入");
        }

        public static void Import(long buildingId, IEnumerable<CopyFloorModel> copyFloors) => ImportBuilding?.Invoke(buildingId, copyFloors);

        public static event Action<long, IEnumerable<CopyFloorModel>> ImportBuilding;
    }
}

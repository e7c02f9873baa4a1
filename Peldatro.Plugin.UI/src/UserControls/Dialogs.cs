using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Peldatro.Plugin.UI.ViewModel;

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
            confirm.Click += (_, _) =>
            {
                ok();
                Close(owner);
            };
            cancel.Click += (_, _) => Close(owner);
            return new StackPanel { Children = { content, new StackPanel { Orientation = Orientation.Horizontal, Children = { confirm, cancel } } } };
        }

        /// <summary>
        /// Shows the controls in a modal window; true when the user confirms.
        /// </summary>
        public static bool Ask(string title, params UIElement[] controls)
        {
            var window = new Window { Title = title, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            var panel = new StackPanel();
            foreach (var control in controls)
            {
                panel.Children.Add(control);
            }

            window.Content = WithButtons(window, panel, () => window.DialogResult = true);
            return window.ShowDialog() == true;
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
    /// Picks the floors whose outer cladding is computed.
    /// </summary>
    public class SelectFloor : UserControl
    {
        public static void Compute(List<long> floorIds) => ComputeOuterCladding?.Invoke(floorIds);

        public static event Action<List<long>> ComputeOuterCladding;
    }

    /// <summary>
    /// The project and building list; choosing a building raises OnLoaded with the building that
    /// was open and the chosen one.
    /// </summary>
    public class LoadProjects : UserControl
    {
        public static void Load(long currentBuildingId, long switchBuildingId) => OnLoaded?.Invoke(currentBuildingId, switchBuildingId);

        public static event Action<long, long> OnLoaded;
    }

    /// <summary>
    /// Edits the building's floors; saving raises FloorsChanged.
    /// </summary>
    public class EditFloor : UserControl
    {
        public static void Save() => FloorsChanged?.Invoke();

        public static event Action FloorsChanged;
    }

    /// <summary>
    /// The CAD import dialog.
    /// </summary>
    public class ImportFromCAD : Window
    {
        public static void Import(ImportFromCADModel model) => OnImportFromCAD?.Invoke(model);

        public static event Action<ImportFromCADModel> OnImportFromCAD;
    }

    /// <summary>
    /// Picks a building of another project and the floors to copy from it.
    /// </summary>
    public class SelectProject : UserControl
    {
        public static void Import(long buildingId, IEnumerable<CopyFloorModel> copyFloors) => ImportBuilding?.Invoke(buildingId, copyFloors);

        public static event Action<long, IEnumerable<CopyFloorModel>> ImportBuilding;
    }
}

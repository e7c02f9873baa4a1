using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Peldatro.Plugin.UI.ViewModel;

namespace Peldatro.Plugin.UI.UserControls
{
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

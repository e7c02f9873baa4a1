using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;

namespace Peldatro.Sketch.UI.UserControls
{
    /// <summary>
    /// The property panel: the objects whose properties it shows (their Field attributes make the
    /// rows), and the edits, filters and copies the user asks for through its static events.
    /// </summary>
    public class PropertyWindow : FrameworkElement
    {
        public PropertyWindow()
        {
            Instance = this;
        }

        public static PropertyWindow Instance { get; private set; }

        /// <summary>
        /// The objects shown; null when the panel is empty.
        /// </summary>
        public IPropertyWindow[] IPropertyWindows { get; private set; }

        /// <summary>
        /// Whether a filter dialog is open over the selection.
        /// </summary>
        public bool Filtering { get; set; }

        public static bool DisplayId { get; set; }

        public static void SetOrigins(IPropertyWindow origin) => SetOrigins(origin == null ? null : new[] { origin });

        public static void SetOrigins(IEnumerable<IPropertyWindow> origins) => SetOrigins(origins?.ToArray());

        public static void SetOrigins(IPropertyWindow[] origins)
        {
            if (Instance != null)
            {
                Instance.IPropertyWindows = origins?.Where(o => o != null).ToArray();
            }
        }

        public static void Clear()
        {
            if (Instance != null)
            {
                Instance.IPropertyWindows = null;
            }
        }

        /// <summary>
        /// Shows the same objects again, after their values changed.
        /// </summary>
        public static void RefreshData() => SetOrigins(Instance?.IPropertyWindows);

        /// <summary>
        /// A property edited in the panel: each object with the property's name and old value.
        /// </summary>
        public static void UpdateShapes(Dictionary<IPropertyWindow, (string propertyName, object oldValue)> changes) => OnUpdateShapes?.Invoke(changes);

        /// <summary>
        /// Copies the objects shown to other floors.
        /// </summary>
        public static void CopyToFloors(IEnumerable<FloorData> destinationFloors) => OnCopyToFloors?.Invoke(destinationFloors);

        /// <summary>
        /// Starts the format brush from the objects shown.
        /// </summary>
        public static void FormatBrushBegin() => OnFormatBrushBegin?.Invoke();

        public static void FilterOver(IEnumerable<PeldatroObjectType> objectTypes) => OnFilterOver?.Invoke(objectTypes);

        public static void DetailFilterOver(IEnumerable<long> ids) => OnDetailFilterOver?.Invoke(ids);

        public static void AddPolygonSection() => OnAddPolygonSection?.Invoke();

        public static void EditPolygonSection(PolygonSectionDTO section) => OnEditPolygonSection?.Invoke(section);

        public static event Action<Dictionary<IPropertyWindow, (string propertyName, object oldValue)>> OnUpdateShapes;
        public static event Action<IEnumerable<FloorData>> OnCopyToFloors;
        public static event Action OnFormatBrushBegin;
        public static event Action<IEnumerable<PeldatroObjectType>> OnFilterOver;
        public static event Action<IEnumerable<long>> OnDetailFilterOver;
        public static event Action OnAddPolygonSection;
        public static event Action<PolygonSectionDTO> OnEditPolygonSection;
    }

    /// <summary>
    /// Narrows a selection down to some of its objects: by kind (OnFilterObjectTypesChanged) or
    /// one by one (GetFilterPropertyWindows once the dialog closes with true).
    /// </summary>
    public class PropertyWindowFilter : Window
    {
        private readonly IPropertyWindow[] _windows;
        private readonly HashSet<long> _kept;

        public PropertyWindowFilter(IPropertyWindow[] windows)
        {
            Title = "过滤";
            _windows = windows ?? new IPropertyWindow[0];
            _kept = new HashSet<long>(_windows.Select(w => w.Id));
        }

        public void Keep(long id, bool keep)
        {
            if (keep)
            {
                _kept.Add(id);
            }
            else
            {
                _kept.Remove(id);
            }
        }

        public IPropertyWindow[] GetFilterPropertyWindows() => _windows.Where(w => _kept.Contains(w.Id)).ToArray();

        public static void FilterObjectTypes(IEnumerable<long> ids) => OnFilterObjectTypesChanged?.Invoke(ids);

        public static event Action<IEnumerable<long>> OnFilterObjectTypesChanged;
    }
}

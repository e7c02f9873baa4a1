using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Peldatro.Sketch.UI.ViewModel;

namespace Peldatro.Sketch.UI.UserControls
{
    /// <summary>
    /// The property panel: the objects whose properties it shows (their Field attributes make the
    /// rows), and the edits, filters and copies the user asks for through its static events.
    /// </summary>
    public class PropertyWindow : UserControl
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
                Instance.Show();
            }
        }

        public static void Clear()
        {
            if (Instance != null)
            {
                Instance.IPropertyWindows = null;
                Instance.Show();
            }
        }

        /// <summary>
        /// A heading, a row for each property (PropertyRow) under its group's title, and the
        /// buttons for the objects shown.
        /// </summary>
        private void Show()
        {
            var panel = new StackPanel();
            var windows = IPropertyWindows ?? new IPropertyWindow[0];
            Content = new ScrollViewer { Content = panel };
            if (windows.Length == 0)
            {
                return;
            }

            var first = windows[0];
            panel.Children.Add(new TextBlock { Text = windows.Length == 1 ? first.DisplayName + (DisplayId ? " " + first.ShortId : string.Empty) : windows.Length + " 个对象", FontWeight = FontWeights.Bold });
            string group = null;
            foreach (var row in PropertyRow.Of(windows))
            {
                if (row.Group != group)
                {
                    group = row.Group;
                    panel.Children.Add(new TextBlock { Text = group, FontWeight = FontWeights.Bold });
                }

                var line = new DockPanel();
                if (row.Grid == null)
                {
                    line.Children.Add(new TextBlock { Text = row.Label, Width = 100 });
                }

                line.Children.Add(Input(row));
                panel.Children.Add(line);
            }

            var buttons = new WrapPanel();
            if (windows.All(w => w.IsDisplayCopyToFloor))
            {
                buttons.Children.Add(Dialogs.Command("复制到楼层", PickFloors));
            }

            buttons.Children.Add(Dialogs.Command("格式刷", FormatBrushBegin));
            if (windows.Length > 1)
            {
                buttons.Children.Add(Dialogs.Command("过滤", Filter));
            }

            var section = windows.SelectMany(w => w.GetType().GetProperties().Where(p => p.GetCustomAttribute<PropertyWindowAttribute>() != null).Select(p => p.GetValue(w))).OfType<PolygonSectionDTO>().FirstOrDefault();
            if (section != null)
            {
                buttons.Children.Add(Dialogs.Command("新增截面", AddPolygonSection));
                buttons.Children.Add(Dialogs.Command("编辑截面", () => EditPolygonSection(section)));
            }

            panel.Children.Add(buttons);
        }

        /// <summary>
        /// The row's control: a button, a grid's table (a row for each item under its name, a
        /// column for each of its rows), a check box, a check box for each option of a FieldCheck
        /// (one chosen unless it is a multiple check), a list (several choices for a multiple
        /// select; typing allowed where the Field allows input) or a text box; an edit is handed to
        /// UpdateShapes.
        /// </summary>
        private UIElement Input(PropertyRow row)
        {
            if (row.Button != null)
            {
                return Dialogs.Command(row.Button.ButtonName ?? row.Label, () => Edited(row.Click()));
            }

            if (row.Grid != null)
            {
                var items = row.Items;
                var table = new StackPanel();
                if (items.Count > 0)
                {
                    table.Children.Add(Dialogs.Stack(new[] { string.Empty }.Concat(items[0].columns.Select(c => c.Label)).Select(t => new TextBlock { Text = t, Width = 80 }), Orientation.Horizontal));
                }

                foreach (var (name, columns) in items)
                {
                    table.Children.Add(Dialogs.Stack(new UIElement[] { new TextBlock { Text = name, Width = 80 } }.Concat(columns.Select(c => new Border { Width = 80, Child = Input(c) })), Orientation.Horizontal));
                }

                return table;
            }

            var value = row.Value;
            void Edit(object input) => Edited(row.Set(input), !Equals(row.Value, value));
            if (row.IsCheck)
            {
                var check = new CheckBox { IsChecked = value as bool?, IsEnabled = !row.ReadOnly };
                check.Click += (s, e) => Edit(check.IsChecked == true);
                return check;
            }

            var chosen = value is System.Collections.IEnumerable values && !(value is string) ? values.Cast<object>().Select(PropertyRow.Text).ToList() : new List<string> { value == null ? null : PropertyRow.Text(value) };
            if (row.Check != null)
            {
                var checks = row.Options.Select(o => new CheckBox { Content = PropertyRow.Text(o), Tag = o, IsChecked = chosen.Contains(PropertyRow.Text(o)) }).ToList();
                checks.ForEach(check => check.Click += (s, e) =>
                {
                    if (!row.IsMultiSelect)
                    {
                        check.IsChecked = true;
                    }

                    Edit(row.IsMultiSelect ? checks.Where(c => c.IsChecked == true).Select(c => c.Tag).ToArray() : check.Tag);
                });
                var panel = Dialogs.Stack(checks, Orientation.Horizontal);
                panel.IsEnabled = !row.ReadOnly;
                return panel;
            }

            if (row.Options != null && row.IsMultiSelect)
            {
                var list = new ListBox { SelectionMode = SelectionMode.Multiple, IsEnabled = !row.ReadOnly };
                foreach (var option in row.Options)
                {
                    list.Items.Add(new ListBoxItem { Content = PropertyRow.Text(option), Tag = option, IsSelected = chosen.Contains(PropertyRow.Text(option)) });
                }

                list.SelectionChanged += (s, e) => Edit(list.Items.Cast<ListBoxItem>().Where(i => i.IsSelected).Select(i => i.Tag).ToArray());
                return list;
            }

            if (row.Options != null)
            {
                var text = value == null ? null : PropertyRow.Text(value);
                var combo = new ComboBox { IsEditable = row.Field.AllowInput, IsEnabled = !row.ReadOnly };
                foreach (var option in row.Options)
                {
                    combo.Items.Add(new ComboBoxItem { Content = PropertyRow.Text(option), Tag = option, IsSelected = PropertyRow.Text(option) == text });
                }

                if (combo.IsEditable)
                {
                    combo.Text = text;
                    combo.LostFocus += (s, e) => Edit(combo.Text);
                }

                combo.SelectionChanged += (s, e) => Edit((combo.SelectedItem as ComboBoxItem)?.Tag);
                return combo;
            }

            var box = new TextBox { Text = value == null ? string.Empty : PropertyRow.Text(value), IsReadOnly = row.ReadOnly };
            box.LostFocus += (s, e) => Edit(box.Text);
            box.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    Edit(box.Text);
                }
            };
            return box;
        }

        /// <summary>
        /// Hands the edits to UpdateShapes (PropertyRow leaves out an object not yet drawn, which
        /// changes alone) and shows the objects again where anything changed.
        /// </summary>
        private void Edited(Dictionary<IPropertyWindow, (string propertyName, object oldValue)> changes, bool changed = false)
        {
            if (changes.Count > 0)
            {
                UpdateShapes(changes);
            }

            if (changes.Count > 0 || changed)
            {
                Dispatcher.BeginInvoke(new Action(Show));
            }
        }

        /// <summary>
        /// The floors other than the current one, to copy the objects shown to.
        /// </summary>
        private void PickFloors()
        {
            var checks = FloorModel.Floorlist.Where(f => f.Id != FloorModel.CurrentFloor?.Id).Select(f => new CheckBox { Content = f.Name, Tag = f }).ToList();
            if (Dialogs.Ask("复制到楼层", checks.ToArray()))
            {
                CopyToFloors(checks.Where(c => c.IsChecked == true).Select(c => (FloorData)c.Tag).ToList());
            }
        }

        /// <summary>
        /// Narrows the objects shown in the filter dialog: to the kinds that keep an object, then
        /// to the objects kept. The panel is not refilled by the selection while it is open.
        /// </summary>
        private void Filter()
        {
            var filter = new PropertyWindowFilter(IPropertyWindows);
            Filtering = true;
            try
            {
                if (filter.ShowDialog() == true)
                {
                    var kept = filter.GetFilterPropertyWindows();
                    FilterOver(kept.Select(w => w.ObjectType).Distinct().ToList());
                    DetailFilterOver(kept.Select(w => w.Id).ToList());
                }
            }
            finally
            {
                Filtering = false;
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
            SizeToContent = SizeToContent.WidthAndHeight;
            var objects = _windows.Select(w => new CheckBox { Content = w.DisplayName + " " + w.ShortId, Tag = w, IsChecked = true }).ToList();
            var kinds = _windows.GroupBy(w => w.ObjectType).Select(g => new CheckBox { Content = g.First().DisplayName + " (" + g.Count() + ")", Tag = g.Key, IsChecked = true }).ToList();
            kinds.ForEach(kind => kind.Click += (s, e) => Check(objects.Where(o => ((IPropertyWindow)o.Tag).ObjectType == (PeldatroObjectType)kind.Tag), kind.IsChecked == true));
            objects.ForEach(o => o.Click += (s, e) => Check(new[] { o }, o.IsChecked == true));
            var list = Dialogs.Stack(objects);
            var panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = "类型" });
            kinds.ForEach(k => panel.Children.Add(k));
            panel.Children.Add(new TextBlock { Text = "对象" });
            panel.Children.Add(new ScrollViewer { Content = list, MaxHeight = 400 });
            Content = Dialogs.WithButtons(this, panel, () => DialogResult = true);
        }

        /// <summary>
        /// Keeps or drops the objects and selects the objects kept.
        /// </summary>
        private void Check(IEnumerable<CheckBox> boxes, bool keep)
        {
            foreach (var box in boxes)
            {
                box.IsChecked = keep;
                Keep(((IPropertyWindow)box.Tag).Id, keep);
            }

            FilterObjectTypes(_kept.ToList());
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

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.UI.ViewModel
{
    /// <summary>
    /// A row of the property panel: a property with a shown Field or FieldCheck attribute that
    /// every object shown has (by name and type), a FieldButton or PropertyWindowButton property,
    /// or a [PropertyWindowGrid] list, a table of its items' rows; a [PropertyWindow] property
    /// gives the rows of its member object instead. The attribute is the one its
    /// DynamicAttributeMethodName returns, where it names one. Rows go by group (its sort number,
    /// then the kind of group, then its name) and then by their own sort number.
    /// </summary>
    public class PropertyRow
    {
        private PropertyRow(string name, object[] owners, PropertyRow parent)
        {
            Name = name;
            Owners = owners;
            Parent = parent;
        }

        public string Name { get; }

        /// <summary>
        /// The objects shown, or for a member object's or a grid item's row, each one's member or
        /// item.
        /// </summary>
        public object[] Owners { get; }

        /// <summary>
        /// For a member object's or a grid item's row: the row of the member or the list on the
        /// objects shown, which an edit is handed on as.
        /// </summary>
        private PropertyRow Parent { get; }

        /// <summary>
        /// The property's attribute: a Field, a FieldCheck, a PropertyWindowGrid or a PropertyWindow.
        /// </summary>
        private FieldBaseAttribute Marker { get; set; }

        public FieldAttribute Field => Marker as FieldAttribute;

        /// <summary>
        /// Set for a FieldCheck row: a check box for each of its Options.
        /// </summary>
        public FieldCheckAttribute Check => Marker as FieldCheckAttribute;

        /// <summary>
        /// Set for a grid: a table of the list's Items.
        /// </summary>
        public PropertyWindowGridAttribute Grid => Marker as PropertyWindowGridAttribute;

        /// <summary>
        /// Set for a button row (a PropertyWindowButton is read as a FieldButton of its Label,
        /// group, sort numbers, MethodName and IsUpdateInput): its click runs BindMethodName on
        /// each object.
        /// </summary>
        public FieldButton Button { get; private set; }

        public string Label => Button?.ButtonLabel ?? new[] { Field?.Label, Check?.Label, Name }.First(l => !string.IsNullOrEmpty(l));

        public string Group { get; private set; }

        public int GroupSortNo { get; private set; }

        public int SortNo { get; private set; }

        private PropertyWindowGroup Kind { get; set; }

        public Type ValueType { get; private set; }

        /// <summary>
        /// Read-only when the Field says so or the property has no public setter.
        /// </summary>
        public bool ReadOnly { get; private set; }

        public bool IsCheck => ValueType == typeof(bool);

        public bool IsMultiSelect => Field?.FieldSelectType == FieldSelectType.MultiSelect || Check?.IsMultiCheck == true;

        /// <summary>
        /// The list's choices: the FieldCheck's or the Field's Options, or what its GetOptionsName
        /// method returns (a tree's leaves as one-leaf trees under their parent), or an enum's
        /// values; null for a text box.
        /// </summary>
        public object[] Options { get; private set; }

        /// <summary>
        /// The value that all the objects share, or null where they differ.
        /// </summary>
        public object Value
        {
            get
            {
                var values = Owners.Select(o => Property(o).GetValue(o)).ToArray();
                return values.All(v => Equals(v, values[0])) ? values[0] : null;
            }
        }

        /// <summary>
        /// A grid's table: for each item of the lists (as many as every object's list holds), its
        /// name, RowPrefix and its number, and its rows, the columns; an edit of one is set on the
        /// item and handed on as an edit of the list. Empty for other rows.
        /// </summary>
        public List<(string name, List<PropertyRow> columns)> Items
        {
            get
            {
                if (Grid == null)
                {
                    return new List<(string name, List<PropertyRow> columns)>();
                }

                var lists = Owners.Select(o => ((Property(o).GetValue(o) as IEnumerable) ?? new object[0]).Cast<object>().ToList()).ToList();
                return Enumerable.Range(0, lists.Min(l => l.Count)).Select(i => (Grid.RowPrefix + (i + 1), Of(lists.Select(l => l[i]).ToArray(), this))).ToList();
            }
        }

        /// <summary>
        /// The rows of the objects shown, by group and then by sort number.
        /// </summary>
        public static List<PropertyRow> Of(IPropertyWindow[] owners) => Of(owners, null);

        /// <summary>
        /// The rows of the objects, or of the members that the parent row holds: these go under
        /// the parent's group sort number, and its group where they name none.
        /// </summary>
        private static List<PropertyRow> Of(object[] owners, PropertyRow parent)
        {
            var rows = new List<PropertyRow>();
            if (owners == null || owners.Length == 0 || owners.Contains(null))
            {
                return rows;
            }

            foreach (var property in owners[0].GetType().GetProperties())
            {
                var row = new PropertyRow(property.Name, owners, parent);
                if (owners.All(o => row.Property(o)?.PropertyType == property.PropertyType) && row.Describe(property, owners[0]))
                {
                    rows.AddRange(row.Marker is PropertyWindowAttribute ? Of(owners.Select(o => property.GetValue(o)).ToArray(), row) : new[] { row });
                }
            }

            return rows.OrderBy(r => r.GroupSortNo).ThenBy(r => r.Kind).ThenBy(r => r.Group, StringComparer.Ordinal).ThenBy(r => r.SortNo).ToList();
        }

        private PropertyInfo Property(object owner)
        {
            var property = owner.GetType().GetProperty(Name);
            return property != null && (MarkerOf(property) != null || typeof(IField).IsAssignableFrom(property.PropertyType)) ? property : null;
        }

        private static FieldBaseAttribute MarkerOf(PropertyInfo property) => property.GetCustomAttributes<FieldBaseAttribute>().FirstOrDefault(a => a is FieldAttribute || a is FieldCheckAttribute || a is PropertyWindowGridAttribute || a is PropertyWindowAttribute);

        private bool Describe(PropertyInfo property, object owner)
        {
            if (typeof(IField).IsAssignableFrom(property.PropertyType))
            {
                var button = property.GetValue(owner);
                Button = button is PropertyWindowButton windowButton
                    ? new FieldButton { ButtonLabel = windowButton.Label, BindMethodName = windowButton.MethodName, GroupName = windowButton.GroupName, GroupSortNo = windowButton.GroupSortNo, SortNo = windowButton.SortNo, IsUpdateInput = windowButton.IsUpdateInput }
                    : button as FieldButton;
                if (Button == null)
                {
                    return false;
                }

                Group = string.IsNullOrEmpty(Button.GroupName) ? Button.PropertyWindowGroup.ToName() : Button.GroupName;
                GroupSortNo = Button.GroupSortNo;
                Kind = Button.PropertyWindowGroup;
                SortNo = Button.SortNo;
                return true;
            }

            Marker = MarkerOf(property);
            if (!string.IsNullOrEmpty(Marker.DynamicAttributeMethodName) && Invoke(owner, Marker.DynamicAttributeMethodName) is FieldBaseAttribute dynamic)
            {
                Marker = dynamic;
            }

            if (!Marker.Show)
            {
                return false;
            }

            Kind = Field?.PropertyWindowGroup ?? Check?.PropertyWindowGroup ?? PropertyWindowGroup.Basic;
            Group = !string.IsNullOrEmpty(Marker.GroupName) ? Marker.GroupName : Parent?.Group ?? Kind.ToName();
            GroupSortNo = Parent?.GroupSortNo ?? Marker.GroupSortNo;
            SortNo = Check != null && Check.SortNumber != 0 ? Check.SortNumber : Marker.SortNo;
            ValueType = property.PropertyType;
            ReadOnly = Field?.ReadOnly == true || property.GetSetMethod() == null;
            if (Check != null)
            {
                Options = Check.Options;
            }
            else if (!string.IsNullOrEmpty(Field?.GetOptionsName))
            {
                Options = Invoke(owner, Field.GetOptionsName) is IEnumerable options ? Choices(options) : new object[0];
            }
            else if (Field?.Options?.Length > 0)
            {
                Options = Field.Options;
            }
            else if (ValueType.IsEnum)
            {
                Options = System.Enum.GetValues(ValueType).Cast<object>().ToArray();
            }

            return true;
        }

        private static object[] Choices(IEnumerable options)
        {
            return options.Cast<object>().SelectMany(o => o is TreeData tree && tree.Children != null && tree.Children.Any()
                ? tree.Children.Select(leaf => (object)new TreeData { Id = tree.Id, Name = tree.Name, Children = new List<TreeData> { leaf } })
                : new[] { o }).ToArray();
        }

        /// <summary>
        /// What a list shows for a choice: a tree's parent and leaf, an enum's name.
        /// </summary>
        public static string Text(object choice)
        {
            return choice switch
            {
                TreeData tree when tree.Children != null && tree.Children.Count == 1 => tree.Name + "/" + tree.Children[0].Name,
                TreeData tree => tree.Name,
                System.Enum value when !string.IsNullOrEmpty(value.ToName()) => value.ToName(),
                IEnumerable values and not string => string.Join(",", values.Cast<object>()),
                _ => Convert.ToString(choice, CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Sets the value on each object whose value it changes and runs the Field's or
        /// FieldCheck's OnChangedMethod there (given the old value where IsInputHistoryValue), and
        /// for a member's or an item's row the change method of the member or the list on its
        /// owner; returns those objects that are drawn with the property's name and old value, a
        /// member's or an item's owner with the member's or the list's name and its value before
        /// (empty when the value can't be read as the property's type or changes nothing).
        /// </summary>
        public Dictionary<IPropertyWindow, (string propertyName, object oldValue)> Set(object value)
        {
            var changes = new Dictionary<IPropertyWindow, (string propertyName, object oldValue)>();
            if (ReadOnly || Button != null || !TryConvert(value, ValueType, out var converted))
            {
                return changes;
            }

            for (var i = 0; i < Owners.Length; i++)
            {
                var property = Property(Owners[i]);
                var oldValue = property.GetValue(Owners[i]);
                if (Equals(oldValue, converted) || (oldValue is IEnumerable a && converted is IEnumerable b && !(oldValue is string) && a.Cast<object>().SequenceEqual(b.Cast<object>())))
                {
                    continue;
                }

                var member = Parent?.Held(i);
                property.SetValue(Owners[i], converted);
                Changed(i, oldValue, changes);
                Parent?.Changed(i, member, changes);
            }

            return changes;
        }

        /// <summary>
        /// The i-th object's value, a copy where its change method is given the old value.
        /// </summary>
        private object Held(int i)
        {
            var value = Property(Owners[i]).GetValue(Owners[i]);
            return Marker.IsInputHistoryValue ? value.DeepClone() : value;
        }

        /// <summary>
        /// Runs the change method on the i-th object and hands an object shown on.
        /// </summary>
        private void Changed(int i, object oldValue, Dictionary<IPropertyWindow, (string propertyName, object oldValue)> changes)
        {
            if (!string.IsNullOrEmpty(Marker.OnChangedMethod))
            {
                Invoke(Owners[i], Marker.OnChangedMethod, Marker.IsInputHistoryValue ? new[] { oldValue } : new object[0]);
            }

            HandOn(i, oldValue, changes);
        }

        /// <summary>
        /// Hands an object shown on, where it is drawn and it is not a grid or a FieldCheck that
        /// leaves the input alone: an object not yet drawn (a command's input, shown before it is
        /// committed) changes alone.
        /// </summary>
        private void HandOn(int i, object oldValue, Dictionary<IPropertyWindow, (string propertyName, object oldValue)> changes)
        {
            if (Parent == null && (Grid?.IsUpdateInput ?? Check?.IsUpdateInput) != false && Owners[i] is IPropertyWindow shown && shown.IsDrawn)
            {
                changes[shown] = (Name, oldValue);
            }
        }

        /// <summary>
        /// Runs the button's method on each object; returns the drawn ones for an update when the
        /// button updates the input, else an empty set.
        /// </summary>
        public Dictionary<IPropertyWindow, (string propertyName, object oldValue)> Click()
        {
            var changes = new Dictionary<IPropertyWindow, (string propertyName, object oldValue)>();
            for (var i = 0; i < Owners.Length; i++)
            {
                Invoke(Owners[i], Button.BindMethodName);
                if (Button.IsUpdateInput)
                {
                    HandOn(i, null, changes);
                }
            }

            return changes;
        }

        /// <summary>
        /// Runs the object's method of that name that takes as many arguments, each read as its
        /// parameter's type.
        /// </summary>
        private static object Invoke(object owner, string methodName, params object[] arguments)
        {
            var method = owner.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == arguments.Length);
            return method?.Invoke(owner, method.GetParameters().Select((p, i) => TryConvert(arguments[i], p.ParameterType, out var argument) ? argument : null).ToArray());
        }

        private static bool TryConvert(object value, Type type, out object converted)
        {
            converted = null;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (value == null || (value is string text && text.Length == 0 && target != typeof(string)))
                {
                    return !type.IsValueType || target != type;
                }

                if (type.IsInstanceOfType(value))
                {
                    converted = value;
                }
                else if ((type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))) && value is IEnumerable items && !(value is string))
                {
                    var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    var elements = items.Cast<object>().ToArray();
                    var array = Array.CreateInstance(elementType, elements.Length);
                    for (var i = 0; i < elements.Length; i++)
                    {
                        if (!TryConvert(elements[i], elementType, out var element))
                        {
                            return false;
                        }

                        array.SetValue(element, i);
                    }

                    converted = type.IsArray ? array : Activator.CreateInstance(type, array);
                }
                else if (target.IsEnum)
                {
                    converted = System.Enum.GetValues(target).Cast<object>().FirstOrDefault(e => e.ToName() == value.ToString()) ?? System.Enum.Parse(target, value.ToString());
                }
                else
                {
                    converted = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                }

                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }
    }
}

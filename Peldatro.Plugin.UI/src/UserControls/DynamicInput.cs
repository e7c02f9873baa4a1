using System;
using System.Windows;
using System.Windows.Controls;

namespace Peldatro.Plugin.UI.UserControls
{
    /// <summary>
    /// The small text box of a dimension beside the cursor: (CIndex, AIndex) say which dimension it
    /// edits; selecting it raises OnSelected with them. A selected box that IsEditable takes the
    /// keyboard with its text selected, so what is typed replaces the length; a deselected box is
    /// read-only again.
    /// </summary>
    public class DynamicInput : Window
    {
        private readonly TextBox _box = new TextBox { MinWidth = 40 };

        public DynamicInput()
        {
            WindowStyle = WindowStyle.None;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            Content = _box;
            _box.GotFocus += (s, e) => Select();
        }

        public string Text => _box.Text;

        public int AIndex { get; set; }

        public int CIndex { get; set; }

        public bool IsEditable { get; set; } = true;

        public bool Selected { get; private set; }

        public void SetText(string text) => _box.Text = text;

        public void Enable(bool enable) => _box.IsReadOnly = !enable;

        public void TextFocus() => _box.Focus();

        public void Select()
        {
            Selected = true;
            Enable(IsEditable);
            if (IsEditable)
            {
                Activate();
                TextFocus();
                _box.SelectAll();
            }
            OnSelected?.Invoke(CIndex, AIndex);
        }

        public void DeSelect()
        {
            Selected = false;
            Enable(false);
        }

        public event Action<int, int> OnSelected;
    }
}

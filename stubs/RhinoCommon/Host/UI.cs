// Stand-in for RhinoCommon's Rhino.UI (panels, mouse callbacks, toolbars), Rhino.ApplicationSettings
// and RhinoWindows, which Rhino3dm does not hold (see README.md, "Stand-ins"). There is no window
// here: a registered panel is remembered with its host type, and opening it creates that host.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.PlugIns;

namespace Rhino.UI
{
    public enum PanelType
    {
        PerDoc = 0,
        System = 1
    }

    public static class PanelIds
    {
        public static Guid Layers => new Guid("3610bf83-047d-4f7f-93fd-163ea305b493");
    }

    public static class Panels
    {
        private static readonly Dictionary<Guid, Type> _registered = new Dictionary<Guid, Type>();
        private static readonly Dictionary<Guid, object> _open = new Dictionary<Guid, object>();

        public static void RegisterPanel(PlugIn plugIn, Type panelType, string caption, Icon icon, PanelType panelType2)
        {
            _registered[panelType.GUID] = panelType;
        }

        public static bool IsPanelVisible(Guid panelId) => _open.ContainsKey(panelId);

        /// <summary>
        /// Opens a registered panel: its host is created the first time.
        /// </summary>
        public static void OpenPanel(Guid panelId)
        {
            if (!_open.ContainsKey(panelId) && _registered.TryGetValue(panelId, out var type))
            {
                _open[panelId] = Activator.CreateInstance(type);
            }
        }

        public static void OpenPanel(Guid panelId, bool makeSelectedPanel) => OpenPanel(panelId);

        public static void ClosePanel(Guid panelId) => _open.Remove(panelId);

        public static object GetPanel(Guid panelId) => _open.TryGetValue(panelId, out var panel) ? panel : null;
    }

    public enum MouseButton
    {
        None = 0,
        Left = 1,
        Right = 2,
        Middle = 4
    }

    public class MouseCallbackEventArgs : EventArgs
    {
        public MouseCallbackEventArgs(Display.RhinoView view, MouseButton button, Point viewportPoint)
        {
            View = view;
            MouseButton = button;
            ViewportPoint = viewportPoint;
        }

        public Display.RhinoView View { get; }

        public MouseButton MouseButton { get; }

        public Point ViewportPoint { get; }

        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Mouse events of the views; the enabled callbacks get what Raise hands them, as the host's
    /// mouse would.
    /// </summary>
    public abstract class MouseCallback
    {
        private static readonly List<MouseCallback> _enabled = new List<MouseCallback>();

        public bool Enabled
        {
            get => _enabled.Contains(this);
            set
            {
                _enabled.Remove(this);
                if (value)
                {
                    _enabled.Add(this);
                }
            }
        }

        public static void RaiseMouseDown(MouseCallbackEventArgs e) => _enabled.ToList().ForEach(c => c.OnMouseDown(e));

        public static void RaiseMouseUp(MouseCallbackEventArgs e) => _enabled.ToList().ForEach(c => c.OnMouseUp(e));

        public static void RaiseMouseMove(MouseCallbackEventArgs e) => _enabled.ToList().ForEach(c => c.OnMouseMove(e));

        public static void RaiseMouseDoubleClick(MouseCallbackEventArgs e) => _enabled.ToList().ForEach(c => c.OnMouseDoubleClick(e));

        protected virtual void OnMouseDown(MouseCallbackEventArgs e)
        {
        }

        protected virtual void OnMouseUp(MouseCallbackEventArgs e)
        {
        }

        protected virtual void OnMouseMove(MouseCallbackEventArgs e)
        {
        }

        protected virtual void OnMouseDoubleClick(MouseCallbackEventArgs e)
        {
        }
    }

    public class ToolbarGroup
    {
        internal ToolbarGroup(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool Visible { get; set; }
    }

    public class ToolbarFile
    {
        private readonly Dictionary<string, ToolbarGroup> _groups = new Dictionary<string, ToolbarGroup>();

        internal ToolbarFile(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public ToolbarGroup GetGroup(string name)
        {
            if (!_groups.TryGetValue(name, out var group))
            {
                _groups[name] = group = new ToolbarGroup(name);
            }

            return group;
        }
    }

    /// <summary>
    /// The toolbar files the host has open; Open adds one, as loading a .rui file does.
    /// </summary>
    public class ToolbarFileCollection
    {
        private readonly List<ToolbarFile> _files = new List<ToolbarFile>();

        public int Count => _files.Count;

        public ToolbarFile Open(string name)
        {
            var file = new ToolbarFile(name);
            _files.Add(file);
            return file;
        }

        public ToolbarFile FindByName(string name, bool ignoreCase)
        {
            return _files.FirstOrDefault(f => string.Equals(f.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
        }
    }
}

namespace Rhino.ApplicationSettings
{
    [Flags]
    public enum OsnapModes
    {
        None = 0,
        Near = 2,
        Focus = 8,
        Center = 0x20,
        Vertex = 0x40,
        Knot = 0x80,
        Quadrant = 0x200,
        Midpoint = 0x800,
        Intersection = 0x1000,
        End = 0x20000,
        Perpendicular = 0x80000,
        Tangent = 0x200000,
        Point = 0x8000000
    }

    public static class ModelAidSettings
    {
        public static OsnapModes OsnapModes { get; set; } = OsnapModes.End | OsnapModes.Near | OsnapModes.Point | OsnapModes.Midpoint | OsnapModes.Intersection;

        public static bool Ortho { get; set; }
    }

    public static class AppearanceSettings
    {
        public static Color ViewportBackgroundColor { get; set; } = Color.FromArgb(190, 190, 190);
    }
}

namespace RhinoWindows
{
    public static class RhinoWinApp
    {
        private class Window : System.Windows.Forms.IWin32Window
        {
            public IntPtr Handle => IntPtr.Zero;
        }

        /// <summary>
        /// The host's main window; there is none here, so its handle is zero.
        /// </summary>
        public static System.Windows.Forms.IWin32Window MainWindow { get; } = new Window();
    }
}

namespace RhinoWindows.Controls
{
    /// <summary>
    /// Hosts a WPF element in a WinForms panel.
    /// </summary>
    public class WpfElementHost : System.Windows.Forms.Integration.ElementHost
    {
        public WpfElementHost(System.Windows.FrameworkElement element, Guid? documentId)
        {
            Child = element;
            DocumentId = documentId;
        }

        public Guid? DocumentId { get; }

        public System.Windows.FrameworkElement FrameworkElement => Child as System.Windows.FrameworkElement;
    }
}

// Stand-in for RhinoCommon's Rhino.UI (panels, mouse callbacks, toolbars), Rhino.ApplicationSettings
// and RhinoWindows, which Rhino3dm does not hold (see README.md, "Stand-ins"). There is no window
// here: a registered panel is remembered with its host type, and opening it creates that host.
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.PlugIns;

namespace Rhino.UI
{
    public enum PanelType
    {
        PerDoc = 0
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
    }

    public enum MouseButton
    {
        Left = 1,
        Right = 2
    }

    public class MouseCallbackEventArgs : EventArgs
    {
        public MouseButton MouseButton { get; }

        public Point ViewportPoint { get; }
    }

    /// <summary>
    /// Mouse events of the views; there is no mouse here, so the enabled callbacks get none.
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
    /// The toolbar files the host has open: none is loaded here, so none is found.
    /// </summary>
    public class ToolbarFileCollection
    {
        public ToolbarFile FindByName(string name, bool ignoreCase) => null;
    }
}

namespace Rhino.ApplicationSettings
{
    [Flags]
    public enum OsnapModes
    {
        Near = 2,
        Focus = 8,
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

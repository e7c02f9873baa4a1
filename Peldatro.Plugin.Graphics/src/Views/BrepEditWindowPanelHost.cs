/*
 * Hosts a new BrepEditWindow WPF control inside a Rhino panel through WpfElementHost; the Guid
 * attribute gives the panel a fixed identity.
 */
using Peldatro.Plugin.UI.UserControls;
using RhinoWindows;
using RhinoWindows.Controls;
using System;
using System.Drawing;

namespace Peldatro.Plugin.Graphics.Views
{
    /// <summary>Just to give it a guid for opening</summary>
    [System.Runtime.InteropServices.Guid("68750F4B-84F5-47C5-939E-8F805207003E")]
    public class BrepEditWindowPanelHost : WpfElementHost
    {
        public BrepEditWindowPanelHost() : base(new BrepEditWindow(), null)
        {
        }
    }
}

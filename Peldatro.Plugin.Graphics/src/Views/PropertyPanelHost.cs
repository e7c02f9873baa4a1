/*
 * Hosts a new PropertyWindow WPF control inside a Rhino panel; the Guid attribute gives the panel
 * a fixed identity.
 */
using Peldatro.Sketch.UI.UserControls;
using RhinoWindows.Controls;
using System;
using System.Drawing;

namespace Peldatro.Plugin.Graphics.Views
{
    /// <summary>Just to give it a guid for opening</summary>
    [System.Runtime.InteropServices.Guid("6AD9754F-9FA2-4330-8696-3EADEF8D03ED")]
    public class PropertyPanelHost : WpfElementHost
    {
        public PropertyPanelHost() : base(new PropertyWindow(), null)
        {
        }
    }
}

/*
 * Hosts a Navigations WPF control in a Rhino panel and holds its width at 300 when created,
 * resized or moved.
 */
using Peldatro.Plugin.UI.UserControls;

using Rhino;
using Rhino.UI;
using RhinoWindows.Controls;

using System.Drawing;
using System.Windows;

namespace Peldatro.Plugin.Graphics.Views
{
    /// <summary>Just to give it a guid for opening</summary>
    [System.Runtime.InteropServices.Guid("6AD9754F-9FA2-4330-8696-3EADEF8D03EC")]
    public class NavigationPanelHost : WpfElementHost
    {
        private readonly Navigations navigation;
        public NavigationPanelHost() : base(new Navigations(), null)
        {
            navigation = (Navigations)FrameworkElement;
            navigation.Width = 300;
        }
        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            // navigation is assigned only after the base constructor runs, so a size change raised
            // before then would find it null.
            if (navigation == null)
            {
                return;
            }
            navigation.Width = 300;
        }
        protected override void OnLocationChanged(System.EventArgs e)
        {
            base.OnLocationChanged(e);
            navigation.Width = 300;
        }
    }
}

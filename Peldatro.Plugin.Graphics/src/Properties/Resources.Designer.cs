namespace Peldatro.Plugin.Graphics.Properties {
    using System.Drawing;
    using System.IO;
    using System.Resources;

    /// <summary>
    /// The graphics part's resources: the panels' icon, the face-editing cursors and the hatch
    /// pattern file (Resources.resx holds blank placeholders for them).
    /// </summary>
    internal static class Resources {

        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("Peldatro.Plugin.Graphics.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Icon ab_icon32 => new Icon(new MemoryStream((byte[])ResourceManager.GetObject("ab_icon32")));

        internal static byte[] draw => (byte[])ResourceManager.GetObject("draw");

        internal static byte[] paint => (byte[])ResourceManager.GetObject("paint");

        internal static byte[] erase => (byte[])ResourceManager.GetObject("erase");

        internal static byte[] peldatro => (byte[])ResourceManager.GetObject("peldatro");
    }
}

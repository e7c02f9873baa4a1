using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.Sketch.Controller;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening;
using Peldatro.Plugin.Architecture.Controller;
using Peldatro.Plugin.Structure.Controller;
using Rhino;
using Rhino.UI;

namespace Peldatro.Plugin.Architecture
{
    /// <summary>
    /// Plugin entry point: exposes itself through Instance, builds the annotator and wall-opening
    /// managers, and on shutdown stops annotation and launches an uninstall of its package.
    /// </summary>
    public class ArchitecturePlugin: SketchPlugin
    {
        public ArchitecturePlugin()
        {
            // Instance is set here, so it stays null until the plugin object has been constructed.
            Instance = this;
            this._annotatorManager = new AnnotatorManager(new ArchitectureAnnotatorFactory());
            // 002's commands are hosted here too, so the structure walls' annotator starts beside it.
            _structureAnnotatorManager = new AnnotatorManager(new StructureAnnotatorFactory());
            _wallOpeningResponseManager = new WallOpeningResponseManager();
        }
        public static ArchitecturePlugin Instance { get; private set; }
        protected override IEnumerable<string> serviceNames => new List<string>() { "sketch", };

        protected override string _gatewayPrefix => "/api/";

        AnnotatorManager _annotatorManager;

        AnnotatorManager _structureAnnotatorManager;

        WallOpeningResponseManager _wallOpeningResponseManager;
        protected override Discipline Discipline => Discipline.Architecture;

#if DEBUG
        // A debug build reads its services' addresses from its settings (Debug), which the host's
        // configuration file gives.
        protected override string _gatewayHost => Debug.Default.GatewayHost;

        protected override string _sketchHost => Debug.Default.SketchHost;

        protected override string _solidHost => Debug.Default.SolidHost;

        protected override string _webHost => Debug.Default.WebHost;
#else
        protected override string _gatewayHost => "https://portal.example";

        protected override string _sketchHost => "https://portal.example";

        protected override string _solidHost => "https://portal.example";

        protected override string _webHost => "https://portal.example";
#endif

        protected override void OpenToolBar()
        {
            var toolbar = RhinoApp.ToolbarFiles.FindByName("Peldatro.Plugin.Architecture", true);
            if (toolbar != null)
            {
                // Only this named group is made visible; if the toolbar file or the group is not
                // found, nothing happens.
                var t = toolbar.GetGroup("云中楼阁-建筑");
                if (t != null)
                {
                    t.Visible = true;
                }
            }
        }
        protected override void OnShutdown()
        {
            base.OnShutdown();
            // The uninstall command resolves Yak.exe from the directory holding the path returned
            // for version 7.0.
            WinKit.TryGetRhinoPath("7.0", out string f);

            var folder = Path.GetDirectoryName(f);
            var yakPath = folder == null ? null : Path.Combine(folder, "Yak.exe");

            var id = "peldatro_architecture";
            // The package id gets a fixed "_release" suffix before it is passed to the uninstall
            // command.
            id += "_release";
            // Annotation is stopped before the uninstall process is launched.
            this._annotatorManager.StopAnnotat();
            _structureAnnotatorManager.StopAnnotat();
            if (yakPath == null)
                return;

            var arguments = $"uninstall {id}";

            Process process = new Process();
            process.StartInfo = new ProcessStartInfo(yakPath);
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            process.StartInfo.Arguments = arguments;
            // The process is started and never awaited, so shutdown continues while the uninstall
            // runs in a hidden window.
            process.Start();
        }
    }
}

// Stand-in for RhinoCommon's display side (Rhino.Display: views, viewports, the display pipeline
// and conduits), which Rhino3dm does not hold (see README.md, "Stand-ins"). Nothing is drawn on a
// screen: a viewport keeps its camera in Rhino3dm's ViewportInfo, the pipeline's draw calls are
// counted, and a redraw runs the bounding box handlers as the host does.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Display
{
    public class RhinoViewport
    {
        private readonly ViewportInfo _info = new ViewportInfo();
        private ConstructionPlane _constructionPlane = new ConstructionPlane { Plane = Plane.WorldXY };

        internal RhinoViewport(string name, DefinedViewportProjection projection, Rectangle bounds)
        {
            Name = name;
            Bounds = bounds;
            _info.SetScreenPort(bounds, 0, 1);
            if (projection == DefinedViewportProjection.Perspective)
            {
                _info.ChangeToPerspectiveProjection(50, true, 35);
                _info.SetCameraLocation(new Point3d(-100, -100, 100));
                _info.SetCameraDirection(new Vector3d(1, 1, -1));
            }
            else
            {
                _info.ChangeToParallelProjection(true);
                _info.SetCameraLocation(new Point3d(0, 0, 100));
                _info.SetCameraDirection(-Vector3d.ZAxis);
                _info.SetCameraUp(Vector3d.YAxis);
            }

            _info.SetFrustumNearFar(0.1, 1000);
        }

        public Guid Id { get; } = Guid.NewGuid();

        public string Name { get; set; }

        public Rectangle Bounds { get; }

        public Vector3d CameraDirection => _info.CameraDirection;

        public bool IsPerspectiveProjection => _info.IsPerspectiveProjection;

        public DisplayModeDescription DisplayMode { get; set; } = DisplayModeDescription.GetDisplayMode(DisplayModeDescription.WireframeId);

        public Plane ConstructionPlane() => _constructionPlane.Plane;

        public void SetConstructionPlane(ConstructionPlane cplane) => _constructionPlane = cplane;

        public Rectangle GetScreenPort(out int portLeft, out int portRight, out int portBottom, out int portTop, out int portNear, out int portFar)
        {
            var port = _info.GetScreenPort(out portNear, out portFar);
            portLeft = port.Left;
            portRight = port.Right;
            portTop = port.Top;
            portBottom = port.Bottom;
            return port;
        }

        public Transform GetTransform(CoordinateSystem sourceSystem, CoordinateSystem destinationSystem) => _info.GetXform(sourceSystem, destinationSystem);

        public Point2d WorldToClient(Point3d worldPoint)
        {
            var screen = worldPoint;
            screen.Transform(GetTransform(CoordinateSystem.World, CoordinateSystem.Screen));
            return new Point2d(screen.X, screen.Y);
        }

        public bool ZoomBoundingBox(BoundingBox box) => box.IsValid && _info.Extents(_info.FrustumWidth > 0 ? Math.Atan(1) : 0.5, box);

        public bool ZoomExtents()
        {
            var box = BoundingBox.Empty;
            foreach (var obj in RhinoDoc.ActiveDoc.Objects)
            {
                box.Union(obj.Geometry.GetBoundingBox(true));
            }

            return ZoomBoundingBox(box);
        }
    }

    public class RhinoView
    {
        private readonly RhinoDoc _doc;

        internal RhinoView(RhinoDoc doc, string title, DefinedViewportProjection projection, Rectangle position, bool floating)
        {
            _doc = doc;
            ActiveViewport = new RhinoViewport(title, projection, new Rectangle(0, 0, position.Width, position.Height));
            ScreenRectangle = position;
            Floating = floating;
        }

        public RhinoViewport ActiveViewport { get; }

        public Guid ActiveViewportID => ActiveViewport.Id;

        public bool Floating { get; }

        public Rectangle ScreenRectangle { get; private set; }

        public Rectangle ClientRectangle => new Rectangle(0, 0, ScreenRectangle.Width, ScreenRectangle.Height);

        public Size Size
        {
            get => ScreenRectangle.Size;
            // Only the stored rectangle changes: the viewport keeps the bounds and screen port it
            // got at construction, while in Rhino resizing a view resizes its viewport too.
            set => ScreenRectangle = new Rectangle(ScreenRectangle.Location, value);
        }

        public int RedrawCount { get; private set; }

        /// <summary>
        /// Runs the bounding box handlers and the enabled conduits on a pipeline of this view.
        /// </summary>
        public void Redraw()
        {
            // Only the CalculateBoundingBox handlers run; Rhino's redraw goes on to draw the scene
            // and call the draw stages of each enabled conduit, which nothing does here.
            RedrawCount++;
            var pipeline = new DisplayPipeline(ActiveViewport);
            DisplayPipeline.RaiseCalculateBoundingBox(pipeline);
        }

        public bool Close()
        {
            _doc.Views.Remove(this);
            Destroy?.Invoke(null, new ViewEventArgs(this));
            return true;
        }

        public static event EventHandler<ViewEventArgs> Destroy;
    }

    public class ViewEventArgs : EventArgs
    {
        internal ViewEventArgs(RhinoView view)
        {
            View = view;
        }

        public RhinoView View { get; }
    }

    public class DisplayModeDescription
    {
        /// <summary>
        /// Only these three modes exist here, while Rhino has more built-in display modes, so
        /// GetDisplayMode gives null for any other id.
        /// </summary>
        private static readonly List<DisplayModeDescription> _modes = new List<DisplayModeDescription>
        {
            new DisplayModeDescription(new Guid("1fc9b2c4-4a0a-4d2a-8fb1-4b5b1f0b0a01"), "Wireframe"),
            new DisplayModeDescription(new Guid("1fc9b2c4-4a0a-4d2a-8fb1-4b5b1f0b0a02"), "Shaded"),
            new DisplayModeDescription(new Guid("1fc9b2c4-4a0a-4d2a-8fb1-4b5b1f0b0a03"), "Rendered")
        };

        private DisplayModeDescription(Guid id, string englishName)
        {
            Id = id;
            EnglishName = englishName;
        }

        public Guid Id { get; }

        public string EnglishName { get; }

        public DisplayPipelineAttributes DisplayAttributes { get; } = new DisplayPipelineAttributes();

        public static Guid WireframeId => _modes[0].Id;

        public static Guid ShadedId => _modes[1].Id;

        public static Guid RenderedId => _modes[2].Id;

        public static DisplayModeDescription GetDisplayMode(Guid id) => _modes.FirstOrDefault(m => m.Id == id);

        /// <summary>
        /// Only reports whether the mode is one of the three and saves nothing, whereas Rhino
        /// stores the mode's changed settings.
        /// </summary>
        public static bool UpdateDisplayMode(DisplayModeDescription displayMode) => _modes.Contains(displayMode);
    }

    public class DisplayPipelineAttributes
    {
        public enum FrameBufferFillMode
        {
            DefaultColor = 1
        }

        public FrameBufferFillMode FillMode { get; set; } = FrameBufferFillMode.DefaultColor;

        public bool LockedObjectsDrawBehindOthers { get; set; }

        public bool ShowSurfaceEdges { get; set; } = true;
    }

    public class DisplayBitmap : IDisposable
    {
        private DisplayBitmap(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public static DisplayBitmap Load(string path) => new DisplayBitmap(new Bitmap(path));

        public void Dispose() => Bitmap.Dispose();
    }

    public class CalculateBoundingBoxEventArgs : DrawEventArgs
    {
        internal CalculateBoundingBoxEventArgs(DisplayPipeline pipeline) : base(pipeline)
        {
        }
    }

    public class DrawEventArgs : EventArgs
    {
        internal DrawEventArgs(DisplayPipeline pipeline)
        {
            Display = pipeline;
        }

        public DisplayPipeline Display { get; }

        public RhinoViewport Viewport => Display.Viewport;
    }

    /// <summary>
    /// The drawing surface of a viewport; each draw call is counted, nothing is shown.
    /// </summary>
    public class DisplayPipeline
    {
        internal DisplayPipeline(RhinoViewport viewport)
        {
            Viewport = viewport;
        }

        public RhinoViewport Viewport { get; }

        public int DrawCount { get; private set; }

        public static event EventHandler<CalculateBoundingBoxEventArgs> CalculateBoundingBox;

        internal static void RaiseCalculateBoundingBox(DisplayPipeline pipeline) => CalculateBoundingBox?.Invoke(null, new CalculateBoundingBoxEventArgs(pipeline));

        public void Close()
        {
        }

        public void DrawCurve(Curve curve, Color color) => DrawCount++;

        public void DrawDottedPolyline(IEnumerable<Point3d> points, Color color, bool close) => DrawCount++;

        public void DrawArrow(Line line, Color color) => DrawCount++;

        public void DrawArrow(Line line, Color color, double screenSize, double relativeSize) => DrawCount++;

        public void DrawBrepWires(Brep brep, Color color) => DrawCount++;

        public void DrawHatch(Hatch hatch, Color hatchColor, Color boundaryColor) => DrawCount++;

        public void DrawPoint(Point3d point, Color color) => DrawCount++;

        public void DrawBitmap(DisplayBitmap bitmap, int left, int top) => DrawCount++;

        public void Draw3dText(string text, Color color, Plane textPlane, double height, string fontface) => DrawCount++;

        public void Draw3dText(string text, Color color, Plane textPlane, double height, string fontface, bool bold, bool italic, TextHorizontalAlignment horizontalAlignment, TextVerticalAlignment verticalAlignment) => DrawCount++;
    }

    public abstract class DisplayConduit
    {
        /// <summary>
        /// Nothing calls DrawForeground here, and there is no Enabled switch or other draw stage; a
        /// Rhino conduit is turned on by its Enabled property, and its overrides are called on each
        /// redraw.
        /// </summary>
        protected virtual void DrawForeground(DrawEventArgs e)
        {
        }
    }
}

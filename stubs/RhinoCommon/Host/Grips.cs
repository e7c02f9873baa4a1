// Stand-in for RhinoCommon's custom grips (Rhino.DocObjects.Custom), which Rhino3dm does not hold
// (see README.md, "Stand-ins").
using System.Collections.Generic;
using Rhino.Display;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    /// <summary>
    /// Unlike RhinoCommon, where GripObject derives from RhinoObject, this stub's GripObject is a
    /// plain class with settable locations.
    /// </summary>
    public class GripObject
    {
        public Point3d OriginalLocation { get; set; }

        public Point3d CurrentLocation { get; set; }

        public bool IsSelected { get; set; }

        public bool Moved => CurrentLocation != OriginalLocation;

        public int Index { get; internal set; }
    }
}

namespace Rhino.DocObjects.Custom
{
    public class CustomGripObject : GripObject
    {
    }

    public class GripsDrawEventArgs : DrawEventArgs
    {
        internal GripsDrawEventArgs(DisplayPipeline pipeline) : base(pipeline)
        {
        }
    }

    public abstract class CustomObjectGrips
    {
        private readonly List<GripObject> _grips = new List<GripObject>();

        public RhinoObject Owner { get; internal set; }

        public bool Enabled { get; internal set; }

        public IReadOnlyList<GripObject> Grips => _grips;

        /// <summary>
        /// Whether a grip has moved since the last reset.
        /// </summary>
        public bool NewLocation { get; set; }

        public void AddGrip(CustomGripObject grip)
        {
            grip.Index = _grips.Count;
            _grips.Add(grip);
        }

        protected virtual void OnReset()
        {
        }

        protected virtual GeometryBase NewGeometry() => null;

        protected virtual void OnDraw(GripsDrawEventArgs args)
        {
        }
    }
}

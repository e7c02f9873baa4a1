using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Peldatro.Plugin.Graphics.Interfaces
{
    /// <summary>
    /// A render object whose shape is edited through grips: a handler for each grip location, the
    /// geometry drawn while a grip moves, and what to do when the move is over.
    /// </summary>
    public interface IGrip
    {
        IShapeInput Input { get; set; }

        /// <summary>
        /// The geometry the grips sit on, to find the object's document object.
        /// </summary>
        GeometryBase GripGeometry { get; }

        List<GeometryBase> PreviewGeometries { get; }

        /// <summary>
        /// For each grip location, the handler called with that location and the grip's new one.
        /// </summary>
        Dictionary<Point3d, Action<Point3d, Point3d>> GripHandlerMap { get; }

        void GripOver(params PeldatroGrip[] grips);
    }
}

// Stand-in for the client of the remote geometry compute service (see BrepCompute.cs).
using Rhino.Geometry;

namespace Peldatro.Compute.SDK.Rhino
{
    public static class SurfaceCompute
    {
        /// <summary>
        /// The surface swept by the curve moved along the direction, as a ruled surface between the
        /// curve and its moved copy.
        /// </summary>
        public static Surface CreateExtrusion(Curve profile, Vector3d direction)
        {
            var moved = profile.DuplicateCurve();
            moved.Translate(direction);
            return NurbsSurface.CreateRuledSurface(profile, moved);
        }
    }
}

// Stand-in for the client of the remote geometry compute service (see BrepCompute.cs).
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace Peldatro.Compute.SDK.Rhino.Intersect
{
    public static class IntersectionCompute
    {
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            return Intersection.CurveCurve(curveA, curveB, tolerance, overlapTolerance);
        }
    }
}

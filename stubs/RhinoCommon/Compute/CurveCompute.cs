// Stand-in for the client of the remote geometry compute service (see BrepCompute.cs).
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using Rhino.Geometry;

namespace Peldatro.Compute.SDK.Rhino
{
    public static class CurveCompute
    {
        public static Curve[] CreateBooleanUnion(IEnumerable<Curve> curves) => Curve.CreateBooleanUnion(curves, 0.001);

        public static Curve[] CreateBooleanDifference(Curve curveA, Curve curveB, double tolerance) => Curve.CreateBooleanDifference(curveA, curveB, tolerance);

        public static Curve[] CreateBooleanDifference(Curve curveA, IEnumerable<Curve> subtractors, double tolerance)
        {
            return Curve.CreateBooleanDifference(curveA, subtractors, tolerance);
        }

        public static Curve[] CreateBooleanIntersection(IEnumerable<Curve> curvesA, IEnumerable<Curve> curvesB, double tolerance)
        {
            return CurveStandIn.Regions(curvesA, curvesB, ClipType.Intersection);
        }

        public static Curve[] Offset(Curve curve, Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            return curve.Offset(plane, distance, tolerance, cornerStyle);
        }

        /// <summary>
        /// The curve's polyline form with its collinear segments merged; null for a curve that has
        /// no polyline form.
        /// </summary>
        public static Curve Simplify(Curve curve, CurveSimplifyOptions options, double distanceTolerance, double angleToleranceRadians)
        {
            // The options and distanceTolerance arguments are ignored here, and any curve without
            // a polyline form gives null. RhinoCommon's Simplify uses both arguments and can also
            // simplify curves with curved spans.
            if (!curve.TryGetPolyline(out var polyline))
            {
                return null;
            }

            polyline.MergeColinearSegments(angleToleranceRadians, true);
            return polyline.ToPolylineCurve();
        }

        public static double GetLength(Curve curve) => Polygons.Length(curve);
    }
}

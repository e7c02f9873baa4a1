// Stand-in for RhinoCommon's Curve.ClosestPoint instance members, which Rhino3dm's Curve lacks (see
// README.md, "Stand-ins"). It sits in namespace Peldatro, not Rhino.Geometry, because the plug-in's
// 013 declares its own two-argument extension ClosestPoint (a chord projection) in
// Peldatro.Geometry: an extension reached through `using Rhino.Geometry` loses to that one wherever
// a file imports Peldatro.Geometry, while Rhino's instance member would win. For code in Peldatro.*
// namespace Peldatro is searched before the file's usings, so those calls bind here as they would
// to Rhino's member; code in Peldatro.Geometry itself (013) still finds 013's own first.
using System;
using Rhino.Geometry;

namespace Peldatro
{
    public static class CurveClosestPoint
    {
        extension(Curve curve)
        {
            public bool ClosestPoint(Point3d testPoint, out double t) => curve.ClosestPoint(testPoint, out t, 0);

            /// <summary>
            /// The closest point's parameter, when the point lies within maximumDistance (0 or less:
            /// any).
            /// </summary>
            public bool ClosestPoint(Point3d testPoint, out double t, double maximumDistance)
            {
                var (points, parameters) = Polygons.Sample(curve);
                var best = double.MaxValue;
                t = curve.Domain.T0;
                for (var i = 1; i < points.Count; i++)
                {
                    var segment = new Line(points[i - 1], points[i]);
                    var s = segment.Length > 0 ? segment.ClosestParameter(testPoint) : 0;
                    s = Math.Max(0, Math.Min(1, s));
                    var distance = segment.PointAt(s).DistanceTo(testPoint);
                    if (distance < best)
                    {
                        best = distance;
                        t = parameters[i - 1] + (parameters[i] - parameters[i - 1]) * s;
                    }
                }

                return maximumDistance <= 0 || best <= maximumDistance;
            }
        }
    }
}

// Stand-in for RhinoCommon's Curve.ClosestPoint instance members, which Rhino3dm's Curve lacks (see
// README.md, "Stand-ins"). It sits in namespace Peldatro, not Rhino.Geometry, because the plug-in's
// Peldatro.Geometry declares its own two-argument extension ClosestPoint (a chord projection) in
// that namespace: an extension reached through `using Rhino.Geometry` loses to that one wherever
// a file imports Peldatro.Geometry, while Rhino's instance member would win. For code in Peldatro.*
// namespace Peldatro is searched before the file's usings, so those calls bind here as they would
// to Rhino's member; code in Peldatro.Geometry itself still finds its own first.
using System;
using Rhino.Geometry;

namespace Peldatro
{
    public static class CurveClosestPoint
    {
        /// <summary>
        /// The document's absolute tolerance, Rhino's default in the model's units.
        /// </summary>
        private const double Tolerance = 0.001;

        extension(Curve curve)
        {
            public bool ClosestPoint(Point3d testPoint, out double t) => curve.ClosestPoint(testPoint, out t, 0);

            /// <summary>
            /// The closest point's parameter, when the point lies within maximumDistance (0 or less:
            /// any): the nearest point of the curve's polyline form, exact on lines and polylines,
            /// refined on a curve of a higher degree over the samples either side of it until the
            /// point is fixed within the document's tolerance.
            /// </summary>
            public bool ClosestPoint(Point3d testPoint, out double t, double maximumDistance)
            {
                var (points, parameters) = Polygons.Sample(curve);
                var best = double.MaxValue;
                var nearest = 1;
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
                        nearest = i;
                        t = parameters[i - 1] + (parameters[i] - parameters[i - 1]) * s;
                    }
                }

                // A curve of degree 1 is its polyline form, whose nearest point is exact.
                if (curve.Degree > 1)
                {
                    double DistanceAt(double parameter) => curve.PointAt(parameter).DistanceTo(testPoint);
                    var a = parameters[Math.Max(0, nearest - 2)];
                    var b = parameters[Math.Min(points.Count - 1, nearest + 1)];
                    while (curve.PointAt(a).DistanceTo(curve.PointAt(b)) > Tolerance)
                    {
                        var third = (b - a) / 3;
                        if (DistanceAt(a + third) < DistanceAt(b - third))
                        {
                            b -= third;
                        }
                        else
                        {
                            a += third;
                        }
                    }

                    var (onChord, refined) = (DistanceAt(t), DistanceAt((a + b) / 2));
                    (t, best) = refined < onChord ? ((a + b) / 2, refined) : (t, onChord);
                }

                return maximumDistance <= 0 || best <= maximumDistance;
            }
        }
    }
}

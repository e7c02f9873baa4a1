// Stand-in for RhinoCommon's Rhino.Geometry.Intersect.CurveIntersections and Intersection.CurveCurve
// (see README.md, "Stand-ins"): crossings and overlaps of the curves' polyline forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Rhino.Geometry.Intersect
{
    public class CurveIntersections : IEnumerable<IntersectionEvent>
    {
        private readonly List<IntersectionEvent> _events;

        internal CurveIntersections(List<IntersectionEvent> events)
        {
            _events = events;
        }

        public int Count => _events.Count;

        public IntersectionEvent this[int index] => _events[index];

        public IEnumerator<IntersectionEvent> GetEnumerator() => _events.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _events.GetEnumerator();
    }

    public static class IntersectionStandIn
    {
        extension(Intersection)
        {
            /// <summary>
            /// Points where the curves cross within the tolerance, and the stretches where they run
            /// together, in the order they come along curve A.
            /// </summary>
            public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
            {
                // Both curves are replaced by their sampled polyline forms. On curves of a higher
                // degree the points therefore lie on chords and the parameters are interpolated
                // along them, where RhinoCommon intersects the curves themselves.
                var a = Polygons.Sample(curveA);
                var b = Polygons.Sample(curveB);
                var events = new List<(double T, IntersectionEvent Event)>();
                for (var i = 1; i < a.Points.Count; i++)
                {
                    var la = new Line(a.Points[i - 1], a.Points[i]);
                    for (var j = 1; j < b.Points.Count; j++)
                    {
                        var lb = new Line(b.Points[j - 1], b.Points[j]);
                        if (la.Length < 1e-12 || lb.Length < 1e-12)
                        {
                            continue;
                        }

                        if (la.Direction.IsParallelTo(lb.Direction, 1e-6) != 0)
                        {
                            if (la.DistanceTo(lb.From, false) > overlapTolerance)
                            {
                                continue;
                            }

                            var s0 = la.ClosestParameter(lb.From);
                            var s1 = la.ClosestParameter(lb.To);
                            var lo = Math.Max(0, Math.Min(s0, s1));
                            var hi = Math.Min(1, Math.Max(s0, s1));
                            if ((hi - lo) * la.Length <= overlapTolerance)
                            {
                                continue;
                            }

                            var pa0 = la.PointAt(lo);
                            var pa1 = la.PointAt(hi);
                            var ta0 = Lerp(a.Parameters, i, lo);
                            var ta1 = Lerp(a.Parameters, i, hi);
                            var tb0 = Lerp(b.Parameters, j, lb.ClosestParameter(pa0));
                            var tb1 = Lerp(b.Parameters, j, lb.ClosestParameter(pa1));
                            // An overlap is reported for each pair of overlapping chords, so one
                            // stretch running along several chords comes as several events, unlike
                            // RhinoCommon, which reports each overlap once.
                            events.Add((ta0, Event(2, pa0, pa1, lb.ClosestPoint(pa0, true), lb.ClosestPoint(pa1, true), ta0, ta1, tb0, tb1)));
                            continue;
                        }

                        if (!Intersection.LineLine(la, lb, out var sa, out var sb, 0, true))
                        {
                            continue;
                        }

                        var pa = la.PointAt(sa);
                        var pb = lb.PointAt(sb);
                        if (pa.DistanceTo(pb) > tolerance)
                        {
                            continue;
                        }

                        var ta = Lerp(a.Parameters, i, sa);
                        var tb = Lerp(b.Parameters, j, sb);
                        if (events.Any(e => !e.Event.IsOverlap && e.Event.PointA.DistanceTo(pa) <= tolerance))
                        {
                            continue;
                        }

                        events.Add((ta, Event(1, pa, pa, pb, pb, ta, ta, tb, tb)));
                    }
                }

                return new CurveIntersections(events.OrderBy(e => e.T).Select(e => e.Event).ToList());
            }
        }

        private static double Lerp(List<double> parameters, int index, double s)
        {
            return parameters[index - 1] + (parameters[index] - parameters[index - 1]) * s;
        }

        private static IntersectionEvent Event(int type, Point3d a0, Point3d a1, Point3d b0, Point3d b1, double ta0, double ta1, double tb0, double tb1)
        {
            // Rhino3dm's IntersectionEvent has a public constructor and internal fields only.
            var e = new IntersectionEvent();
            Set(e, "m_type", type);
            Set(e, "m_A0", a0);
            Set(e, "m_A1", a1);
            Set(e, "m_B0", b0);
            Set(e, "m_B1", b1);
            Set(e, "m_a0", ta0);
            Set(e, "m_a1", ta1);
            Set(e, "m_b0", tb0);
            Set(e, "m_b1", tb1);
            return e;
        }

        private static void Set(IntersectionEvent e, string field, object value)
        {
            typeof(IntersectionEvent).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(e, value);
        }
    }
}

// Stand-in for the client of the remote geometry compute service (see BrepCompute.cs).
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Peldatro.Compute.SDK.Rhino
{
    public static class MeshCompute
    {
        /// <summary>
        /// The outlines where the plane cuts the breps.
        /// </summary>
        public static Polyline[] BrepSection(IEnumerable<Brep> breps, Plane plane)
        {
            return breps.SelectMany(b => Polygons.Section(b, plane)).ToArray();
        }

        public static Polyline[][] BrepSection(IEnumerable<Brep[]> groups, Plane plane)
        {
            return groups.Select(g => BrepSection(g, plane)).ToArray();
        }

        /// <summary>
        /// The clashes between the two sets, as pairs of indices (one in setA, one in setB) one after
        /// the other: a pair clashes where their boxes, grown by distance (a negative distance
        /// shrinks them, so that touching is no clash), overlap. At most maxEventCount pairs.
        /// </summary>
        public static int[] ClashSearch(IEnumerable<Brep> setA, IEnumerable<Brep> setB, double distance, int maxEventCount)
        {
            var boxesB = setB.Select(b => Grown(b, distance)).ToList();
            var pairs = new List<int>();
            var i = 0;
            foreach (var a in setA)
            {
                var boxA = Grown(a, distance);
                for (var j = 0; j < boxesB.Count && pairs.Count / 2 < maxEventCount; j++)
                {
                    if (BoundingBox.Intersection(boxA, boxesB[j]).IsValid)
                    {
                        pairs.Add(i);
                        pairs.Add(j);
                    }
                }

                i++;
            }

            return pairs.ToArray();
        }

        private static BoundingBox Grown(Brep brep, double distance)
        {
            var box = brep.GetBoundingBox(true);
            var grow = new Vector3d(distance, distance, distance);
            return new BoundingBox(box.Min - grow, box.Max + grow);
        }
    }
}

using Peldatro.Compute.SDK.Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Peldatro.Geometry
{
    public static class BooleanOperation
    {
        /// <summary>
        /// Creates the intersection of two (or more) groups of closed planar curves or one group of closed planar curves. 
        /// Curve orientations are respected.
        /// </summary>
        /// <param name="firstSet">The first group of 2D regions.</param>
        /// <param name="secondSet">The second group of 2D regions.</param>
        /// <param name="tolerance">Tolerance value used during output.</param>
        /// <returns>array of output region curves on success.</returns>
        public static async Task<IEnumerable<Brep>> SolidIntersectionAsync(IEnumerable<Brep> firstSet, IEnumerable<Brep> secondSet, double tolerance)
        {
            return await Task.Run(() => BrepCompute.CreateBooleanIntersection(firstSet, secondSet, tolerance));
        }

        /// <summary>
        /// Creates the difference of two (or more) planar regions. Regions are treated as 2D objects, even though Brep regions may have some thickness.
        /// </summary>
        /// <param name="b0">Contains curves that will be differenced from b1.</param>
        /// <param name="b1">Contains curves that will be differenced from b0.</param>
        /// <param name="plane">Plane in which region containment will be tested.</param>
        /// <param name="tolerance">Tolerance value used during output.</param>
        /// <returns>Array of Brep regions on success. Return empty array or null.</returns>
        public static async Task<IEnumerable<Brep>> CreatePlanarDifferenceAsync(this IEnumerable<Brep> b0, IEnumerable<Brep> b1, Plane plane, double tolerance)
        {
            return await Task.Run(() => BrepCompute.CreatePlanarDifference(b0, b1, plane, tolerance));
        }


        /// <summary>
        /// Creates the intersection of two (or more) closed planar regions or one closed planar region. 
        /// Region faces orientations are respected.
        /// </summary>
        /// <param name="b0">The first group of 2D regions.</param>
        /// <param name="b1">The second group of 2D regions.</param>
        /// <param name="plane">Plane in which face containment will be tested.</param>
        /// <param name="tolerance">Tolerance value used during output.</param>
        /// <returns>Array of output regions on success.</returns>
        public static async Task<IEnumerable<Brep>> CreatePlanarIntersectionAsync(this IEnumerable<Brep> b0, IEnumerable<Brep> b1, Plane plane, double tolerance)
        {
            return await Task.Run(() => BrepCompute.CreatePlanarIntersection(b0, b1, plane, tolerance));
        }

        public static async Task<IEnumerable<Brep>> CreatePlanarIntersectionAsync(Brep b0, Brep b1, Plane plane, double tolerance)
        {
            return await Task.Run(() => BrepCompute.CreatePlanarIntersection(b0, b1, plane, tolerance));
        }

        /// <summary>
        /// Creates the union of a collection of planar Brep regions.
        /// </summary>
        /// <param name="breps">Brep regions to join.</param>
        /// <param name="plane">Plane to test co-planarity against. You can leave this point equal to Plane.Unset if you are unsure of your co-planarity.</param>
        /// <param name="tolerance">The tolerance to use for the differencing operation.</param>
        /// <returns>Output regions.</returns>
        public static async Task<IEnumerable<Brep>> CreatePlanarUnionAsync(this IEnumerable<Brep> breps, Plane plane, double tolerance)
        {
            return await Task.Run(() => BrepCompute.CreatePlanarUnion(breps, plane, tolerance));
        }


        /// <summary>
        /// Creates the union of a collection of closed and manifold Breps.
        /// </summary>
        /// <param name="breps">Region to union.</param>
        /// <param name="tolerance">The tolerance to use for the intersection operations.</param>
        /// <returns>Output Breps.</returns>
        public static async Task<IEnumerable<Brep>> SolidUnionAsync(IEnumerable<Brep> breps, double tolerance)
        {
            // The breps are copied to an array before the remote call.
            return await Task.Run(() => BrepCompute.CreateSolidUnion(breps.ToArray(), tolerance));
        }


        private static bool IsIntersect(BoundingBox a, BoundingBox b)
        {
            BoundingBox boundingBoxCommon = BoundingBox.Intersection(a, b);
            if (!boundingBoxCommon.IsValid)
            {
                return false;
            }
            // The overlap must have a volume, so boxes that only touch count as apart and skip the
            // boolean.
            return boundingBoxCommon.Volume > 0;
        }

        /// <summary>
        /// Difference two sets of solids.和BrepCompute.CreateSolidDifference相同
        /// </summary>
        /// <param name="firstSets">被减模型</param>
        /// <param name="secondSets">减模型</param>
        /// <param name="tolerance">容差</param>
        /// <returns></returns>
        public static IEnumerable<Brep> SolidDifference(IEnumerable<Brep> firstSets, IEnumerable<Brep> secondSets, double tolerance = 1)
        {
            //使用bool运算效率太低，先屏蔽掉不相交的模型
            if (!secondSets.Any())
            {
                return firstSets;
            }

            // Each first solid is tested against one box enclosing all subtractors, not against
            // each subtractor; the test runs once, as both the split below and the service read it.
            var firstSetsIsect = firstSets.Where(b => IsIntersect(b.GetBoundingBox(false), BoundingBoxExtend.GetBoundingBox(secondSets))).ToList();
            // Except compares by reference and drops duplicates, so the same Brep listed twice
            // comes back once.
            var firstSetsNotIsect = firstSets.Except(firstSetsIsect);

            //包围盒完全相交，直接return
            foreach (var second in secondSets)
            {
                var boundingBoxSecond = second.GetBoundingBox(false);
                var boundingBoxFirst = BoundingBoxExtend.GetBoundingBox(firstSets);
                if (boundingBoxSecond.Contains(boundingBoxFirst) || boundingBoxSecond.Equals(boundingBoxFirst))
                {
                    return firstSetsNotIsect;
                }
            }

            // Only the overlapping solids go to the service; the others are added back after the
            // loop.
            var breps = BrepCompute.CreateSolidDifference(firstSetsIsect, secondSets, tolerance);
            if (breps == null)
            {
                // A failed difference returns every first solid unchanged.
                return firstSets;
            }

            List<Brep> resultBreps = new List<Brep>();
            foreach (var item in breps)
            {
                // Non-manifold results are broken into regions and only closed solid regions are
                // kept; open pieces are discarded.
                if (!item.IsManifold)
                {
                    var regionBreps = BrepCompute.GetRegionBreps(item);
                    resultBreps.AddRange(regionBreps.Where(x => x.IsSolid).ToList());
                }
                else
                {
                    resultBreps.Add(item);
                }
            }

            // Union also removes duplicate references between the two lists.
            return resultBreps.Union(firstSetsNotIsect);
        }

        public static Task<IEnumerable<Brep>> SolidDifferenceAsync(IEnumerable<Brep> firstSets, IEnumerable<Brep> secondSets, double tolerance = 1)
        {
            // The inputs are copied to lists first so lazy sequences are enumerated once, before
            // leaving the calling thread.
            return Task.Run(async () => SolidDifference(firstSets.ToList(), secondSets.ToList(), tolerance));
        }

        /// <summary>
        /// Split solid with solid.
        /// </summary>
        /// <param name="firstSets">Breps to split.</param>
        /// <param name="secondSets">Breps to split with.</param>
        /// <param name="tolerance">The tolerance to use for intersection and the subsequent slicing operations.</param>
        /// <returns>Fragmented Breps on success.</returns>
        public static IEnumerable<Brep> SolidSplit(IEnumerable<Brep> firstSets, IEnumerable<Brep> secondSets, double tolerance = 1)
        {
            List<Brep> result = new List<Brep>();
            foreach (var item in firstSets)
            {
                // Each solid is split by all cutters at once; the pieces of every solid are
                // concatenated in input order.
                var brepSplits = BrepCompute.Split(item, secondSets, tolerance);
                result.AddRange(brepSplits);
            }
            return result;
        }

        public static async Task<IEnumerable<Brep>> SolidSplitAsync(IEnumerable<Brep> firstSets, IEnumerable<Brep> secondSets, double tolerance = 1)
        {
            return await Task.Run(() => SolidSplit(firstSets.ToList(), secondSets.ToList(), tolerance));
        }


        /// <summary>
        /// Trims a Brep with a Brep. All imprinted faces are done so with their original surface, unless the original surface is unsupported (then all faces are NurbsSurfaces).
        /// </summary>
        /// <param name="firstSets">The Brep to be cut by cutter.</param>
        /// <param name="secondSets">The Brep to cut with.</param>
        /// <returns>Output Breps on success.</returns>
        public static IEnumerable<Brep> SolidTrim(IEnumerable<Brep> firstSets, IEnumerable<Brep> secondSets)
        {
            List<Brep> result = new List<Brep>();
            foreach (var brep in firstSets)
            {
                foreach (var item in secondSets)
                {
                    // Each solid is trimmed by each cutter separately with a fixed tolerance of 1,
                    // so n solids and m cutters give up to n times m separate trim results, not
                    // one solid cut by all cutters.
                    var trims = BrepCompute.Trim(brep, item, 1);
                    result.AddRange(trims);
                }
            }

            return result;
        }

        #region 曲线专属运算
        /// <summary>
        /// Creates the difference of two closed or open planar curves. Both input curves must be co-planar.
        /// </summary>
        /// <param name="curveA">One planar curve.</param>
        /// <param name="curveB">The other planar curve which will subtract from curveA.</param>
        /// <returns>An array of non-overlapping curves on success.</returns>
        public static IEnumerable<Curve> CurveDifference(Curve curveA, Curve curveB)
        {
            // Tolerance is fixed at 1 model unit here and in the overload for several subtractors.
            return CurveCompute.CreateBooleanDifference(curveA, curveB, 1);
        }

        /// <summary>
        /// Creates the difference of two closed or open planar curves. Both input curves must be co-planar.
        /// </summary>
        /// <param name="curveA">One planar curve.</param>
        /// <param name="curveB">The other planar curve which will subtract from curveA.</param>
        /// <returns>An array of non-overlapping curves on success.</returns>
        public static async Task<IEnumerable<Curve>> CurveDifferenceAsync(Curve curveA, Curve curveB)
        {
            return await Task.Run(() => CurveDifference(curveA, curveB));
        }

        public static async Task<IEnumerable<Curve>> CurveDifferenceAsync(Curve curveA, IEnumerable<Curve> subtractors)
        {
            return await Task.Run(() => CurveCompute.CreateBooleanDifference(curveA, subtractors, 1));
        }

        /// <summary>
        /// Creates the union of two (or more) closed planar curves. 
        /// Region union is a mod 2 boolean calculation such that where two regions overlap, the overlapping area is removed from the result.
        /// </summary>
        /// <param name="curves">2D regions to join.</param>
        /// <returns>Array of unioned regions.</returns>
        public static IEnumerable<Curve> CurveUnion(IEnumerable<Curve> curves)
        {
            return CurveCompute.CreateBooleanUnion(curves);
        }

        /// <summary>
        /// Creates the union of two (or more) closed planar curves. 
        /// Region union is a mod 2 boolean calculation such that where two regions overlap, the overlapping area is removed from the result.
        /// </summary>
        /// <param name="curves">2D regions to join.</param>
        /// <returns>Array of unioned regions.</returns>
        public static async Task<IEnumerable<Curve>> CurveUnionAsync(IEnumerable<Curve> curves)
        {
            return await Task.Run(() => BooleanOperation.CurveUnion(curves));
        }


        /// <summary>
        /// Creates the intersection of two (or more) groups of closed planar curves or one group of closed planar curves. 
        /// Curve orientations are respected.
        /// </summary>
        /// <param name="curvesA">The first group of 2D regions.</param>
        /// <param name="curvesB">The second group of 2D regions.</param>
        /// <param name="tolerance">Tolerance value used during output.</param>
        /// <returns>array of output region curves on success.</returns>
        public static IEnumerable<Curve> CurveIntersection(IEnumerable<Curve> curvesA, IEnumerable<Curve> curvesB, double tolerance)
        {
            return CurveCompute.CreateBooleanIntersection(curvesA, curvesB, tolerance);
        }

        /// <summary>
        /// Creates the intersection of two (or more) groups of closed planar curves or one group of closed planar curves. 
        /// Curve orientations are respected.
        /// </summary>
        /// <param name="curvesA">The first group of 2D regions.</param>
        /// <param name="curvesB">The second group of 2D regions.</param>
        /// <param name="tolerance">Tolerance value used during output.</param>
        /// <returns>array of output region curves on success.</returns>
        public static async Task<IEnumerable<Curve>> CurveIntersectionAsync(IEnumerable<Curve> curvesA, IEnumerable<Curve> curvesB, double tolerance)
        {
            return await Task.Run(() => BooleanOperation.CurveIntersection(curvesA, curvesB, tolerance));
        }

        #endregion

    }
}

/*
 * Checks two sets of Breps for clashes, either by the overlap of their overall bounding boxes or
 * through MeshCompute.ClashSearch run off the calling thread.
 */
using Peldatro.Compute.SDK.Rhino;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Peldatro.Geometry
{
    public static class ClashDetection
    {
        /// <summary>
        /// 包围盒相交判断
        /// </summary>
        /// <param name="brep1"></param>
        /// <param name="brep2"></param>
        /// <returns></returns>
        public static bool Intersect(this IEnumerable<Brep> brep1,IEnumerable<Brep> brep2)
        {
            var bb = BoundingBox.Intersection(BoundingBoxExtend.GetBoundingBox(brep1), BoundingBoxExtend.GetBoundingBox(brep2));

            // Each set is reduced to one enclosing box. The result is true only when the shared
            // box is valid and its volume exceeds 1000 cubic model units, so touching or small
            // overlaps count as apart.
            if (bb.IsValid && bb.Volume>1000) return true;

            return false;
        }

        /// <summary>
        /// 碰撞检测，此方法会被DetectSolidsAsync替代
        /// </summary>
        /// <param name="brep1"></param>
        /// <param name="brep2"></param>
        /// <returns></returns>
        public static int[] DetectSolids(IEnumerable<Brep> brep1, IEnumerable<Brep> brep2)
        {
            return MeshCompute.ClashSearch(brep1, brep2, -10, 1000);
        }

        public static async Task<int[]> DetectSolidsAsync(IEnumerable<Brep> brep1, IEnumerable<Brep> brep2)
        {
            // ToList runs inside the task, so both sequences are enumerated on the worker thread.
            return await Task.Run(() => DetectSolids(brep1.ToList(), brep2.ToList()));
        }
    }
}

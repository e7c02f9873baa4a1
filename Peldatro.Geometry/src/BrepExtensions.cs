/*
 * Extends Brep with volume, region and trim calls forwarded to BrepCompute, some run through
 * Task.Run, and with lookups of a horizontal bottom or top face. InnWardBrep and OutWardBrep
 * decide whether to flip the Brep's orientation by whether GetBottom finds a downward face.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Peldatro.Compute.SDK.Rhino;

namespace Peldatro.Geometry
{
    public static class BrepExtensions
    {
        /// <summary>
        /// 计算体积通过3dm
        /// </summary>
        /// <param name="brep"></param>
        /// <returns></returns>
        public static double GetVolume(this Brep brep)
        {
            return BrepCompute.GetVolume(brep);
        }

        public static async Task<double> GetVolumeAsync(this Brep brep) 
        {
            return await Task.Run(() => GetVolume(brep));
        }

        public static async Task<IEnumerable<Brep>> GetRegionBrepsAsync(this Brep brep)
        {
            return await Task.Run(() => BrepCompute.GetRegionBreps(brep));
        }
        /// <summary>
        /// 朝内
        /// </summary>
        /// <param name="brep"></param>
        public static void InnWardBrep(this Brep brep)
        {
            // A downward bottom face means the normals point outward here, so the face's parent
            // Brep is flipped to turn them inward.
            var r = brep.GetBottom();
            if (r != null) r.Brep.Flip();
        }

        /// <summary>
        /// 朝外
        /// </summary>
        /// <param name="brep"></param>
        public static void OutWardBrep(this Brep brep)
        {
            var r = brep.GetBottom();
            // Flipped only when no downward, polyline-bounded bottom face is found, which includes
            // Breps that have no flat bottom at all.
            if (r == null) brep.Flip();
        }

        public static async Task<Brep[]> TrimAsync(this Brep brep, Brep cutter, double tolerance)
        {
            return await Task.Run(() => BrepCompute.Trim(brep, cutter, tolerance));
        }



        /// <summary>
        /// 获取底面面域
        /// </summary>
        /// <param name="brep"></param>
        /// <param name="isReverse">true代表面朝上，false代表面朝下</param>
        /// <returns></returns>
        public static BrepFace GetBottom(this Brep brep, bool isReverse = false)
        {
            BrepFace brepFace = null;
            var centerZ = brep.GetBoundingBox(true).Center.Z;
            foreach (var face in brep.Faces)
            {
                // The normal is sampled only at surface parameter (0,0), so that one sample
                // classifies the whole face.
                var verctor = face.NormalAt(0, 0);
                //非面域直接跳过
                if (face.OuterLoop.To3dCurve().TryGetPolyline(out var polyLine))
                {
                    var pt = polyLine.CenterPoint();
                    // IsParallelTo returns 1 for the same direction, -1 for the opposite direction
                    // and 0 otherwise. With isReverse false, the face must point down and its
                    // outline centre must lie strictly below the bounding-box middle height. The
                    // first match is returned, and null if none matches.
                    if (verctor.IsParallelTo(Vector3d.ZAxis) == ((isReverse) ? 1 : -1) && pt.Z < centerZ)
                    {
                        brepFace = face;
                        break;
                    }
                }
            }
            return brepFace;
        }

        /// <summary>
        /// 获取顶部面积
        /// </summary>
        /// <param name="brep"></param>
        /// <returns></returns>
        public static BrepFace GetTop(this Brep brep, bool isReverse = false)
        {
            BrepFace brepFace = null;
            var centerZ = brep.GetBoundingBox(true).Center.Z;
            foreach (var face in brep.Faces)
            {
                var verctor = face.NormalAt(0, 0);
                var pt = face.PointAt(0, 0);
                // There is no polyline check here. Height is taken from the surface point at
                // (0,0), and isReverse false requires an upward normal (1).
                if (verctor.IsParallelTo(Vector3d.ZAxis) == ((isReverse) ? -1 : 1) && pt.Z > centerZ)
                {
                    brepFace = face;
                    break;
                }
            }
            return brepFace;
        }
    }
}

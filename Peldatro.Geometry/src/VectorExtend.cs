/*
 * Turns the unsigned angle between two vectors into a counterclockwise angle about +Z, from 0 to
 * 2π.
 */
using Rhino.Geometry;
using System;

namespace Peldatro.Geometry
{
    public static class VectorExtend
    {
        /// <summary>
        /// 计算绝对角
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static double AbsoluteAngle(this Vector3d v1, Vector3d v2)
        {
            var cross = Vector3d.CrossProduct(v1, v2);
            // A negative cross Z means v2 lies clockwise from v1. For example, X to -Y gives 2π -
            // π/2 = 3π/2.
            if (cross.Z < 0)
            {
                return Math.PI * 2 - Vector3d.VectorAngle(v1, v2);
            }
            else
            {
                return Vector3d.VectorAngle(v1, v2);
            }
        }
    }
}

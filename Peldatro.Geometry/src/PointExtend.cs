using Rhino;
using Rhino.Geometry;
using System;

namespace Peldatro.Geometry
{
    public static class PointExtend
    {
        /// <summary>
        /// 沿曲线切线方向移动点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="curve"></param>
        /// <param name="distance"></param>
        /// <returns></returns>
        public static Point3d MoveBy(this Point3d point, Curve curve, int distance)
        {
            // The tangent is taken at the closest point on the curve; the point is moved from
            // where it lies, not snapped onto the curve.
            curve.ClosestPoint(point, out var point2);
            var unitVector = curve.TangentAt(point2);
            unitVector.Unitize();
            return point + unitVector * distance;
        }

        /// <summary>
        /// 坐标取整
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="decimalDigits"></param>
        /// <returns></returns>
        public static Point3d Round(this Point3d pt, int decimalDigits = 2)
        {
            return new Point3d(Math.Round(pt.X, decimalDigits), Math.Round(pt.Y, decimalDigits), Math.Round(pt.Z, decimalDigits));
        }

        /// <summary>
        /// 在曲线左侧
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static bool AtLeft(this Point3d pt, Curve curve)
        {
            // Only the start tangent is used, so for curved or polyline input the side test treats
            // the curve as its first direction.
            var vec = pt - curve.PointAtStart;
            var cross = Vector3d.CrossProduct(curve.TangentAtStart, vec);
            return cross.Z > 0;
        }

        /// <summary>
        /// 点在曲线上
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static bool OnCurve(this Point3d pt, Curve curve)
        {
            var vec = pt - curve.PointAtStart;
            var cross = Vector3d.CrossProduct(curve.TangentAtStart, vec);

            // Comparison with zero within a tolerance scaled by the offset length, so rounding
            // error does not reject points that lie on the line.
            return Math.Abs(cross.Z) <= RhinoMath.SqrtEpsilon * vec.Length;
        }
    }
}

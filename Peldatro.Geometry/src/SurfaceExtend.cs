/*
 * Makes a ruled NurbsSurface between a curve and a copy of it moved by the given vector. Moving
 * the duplicate leaves the input curve where it was.
 */
using Rhino.Geometry;

namespace Peldatro.Geometry
{
    public static class SurfaceExtend
    {
        /// <summary>
        /// 创建平面
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static NurbsSurface CreateExtrusion(Curve curve, Vector3d vector)
        {
            Curve curve2 = curve.Duplicate() as Curve;
            curve2.Translate(vector);
            return NurbsSurface.CreateRuledSurface(curve, curve2);
        }
    }
}

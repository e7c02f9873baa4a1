/*
 * Orients an arrowhead at a point on a shaft curve, using the curve tangent there, and flips that
 * tangent at the shaft start so the arrow points outward. It builds a frame at the point whose Y
 * axis is that direction. Subclasses draw in this frame from the Build call at the end of the
 * constructor.
 */
using Rhino.Geometry;
using static Peldatro.Geometry.SegmentTable;
using System;
using System.Linq;

namespace Peldatro.Geometry.Annotation.Arrow
{
	/// <summary>
	/// 箭头基类，提供构建方式，样式控制
	/// </summary>
	public class ArrowheadBase : AnnotationBase
	{

        public Point3d BasePoint { get; set; }

        public ArrowheadBase(Curve shaft, Point3d pt, int scale, Plane pl = default(Plane))
        {
            // 获取方向
            shaft.ClosestPoint(pt, out var t);
            var dir = shaft.TangentAt(t);

            // 如果箭头标注的是尺寸线起始点，方向需相反
            if (pt.EpsilonEquals(shaft.PointAtStart, 0.1))
            {
                dir.Reverse();
            }
            pl = pl == default(Plane) ? Plane.WorldXY : pl;

            // 为构造坐标系，旋转获得xAxis
            var xAxis = new Vector3d(dir);
            // Rotating by -90° about the normal puts X on the right of the direction. For example,
            // direction (-1,0,0) gives X (0,1,0).
            xAxis.Rotate(-Math.PI / 2, pl.ZAxis);

            BasePoint = pt;
            Plane = new Plane(BasePoint, xAxis, dir);
            Scale = scale;
            // 行为取决于子类
            Build();

        }

    }
}

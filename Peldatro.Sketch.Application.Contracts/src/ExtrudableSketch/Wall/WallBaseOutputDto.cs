/*
 * Abstract base output for walls. It carries the axis, border curves, widths, flags for whether
 * each end intersects, and the ids of closed curves at each end. It derives a local plane from the
 * axis. It also implements the two region tests that decide whether a wall lies in a polygonal
 * region. Both tests look only at the axis endpoints, compared in 2D against the region's
 * polyline.
 */
using Peldatro.Geometry;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall
{
    /// <summary>
    /// 墙体基类输出对象
    /// </summary>
    public abstract class WallBaseOutputDto : ExtrudableSketchBaseOutputDTO
    {
        /// <summary>
        /// 中轴平面
        /// </summary>
        public Plane Plane 
        {
            get
            {
                // Without an axis, a default Plane is returned instead of throwing.
                if (BaseCurve == null)
                {
                    return new Plane();
                }
                // The origin is the axis midpoint and X follows the start tangent. Y is X turned
                // 90 degrees counterclockwise about world Z, so it points to the axis's left: a
                // tangent of (1,0,0) gives Y (0,1,0).
                Vector3d xAxis = BaseCurve.TangentAtStart;
                Vector3d yAxis = xAxis;
                yAxis.Rotate(System.Math.PI / 2, Vector3d.ZAxis);
                return new Plane(BaseCurve.MidPoint(), xAxis, yAxis);
            }
        }

        /// <summary>
        /// 左宽
        /// </summary>
        public int LeftWidth { get; set; }

        /// <summary>
        /// 右宽
        /// </summary>
        public int RightWidth { get; set; }

        /// <summary>
        /// 中轴
        /// </summary>
        public Curve BaseCurve { get; set; }

        /// <summary>
        /// 左边界
        /// </summary>
        public Curve LeftBorder { get; set; }

        /// <summary>
        /// 右边界
        /// </summary>
        public Curve RightBorder { get; set; }

        /// <summary>
        /// 材质名
        /// </summary>
        public string MaterialName { get; set; }

        /// <summary>
        /// 是否尽端墙体
        /// </summary>
        public bool IsTail { get; set; }

        /// <summary>
        /// 墙体a端是否相交
        /// </summary>
        public bool IsAIntersected { get; set; }

        /// <summary>
        /// 墙体b端是否相交
        /// </summary>
        public bool IsBIntersected { get; set; }

        /// <summary>
        /// A端左边界扩大3000的闭合曲线Id
        /// </summary>
        public long ALeftId { get; set; }
        ///<inheritdoc/>
        public long ARightId { get; set; }
        /// <summary>
        /// B端左边界扩大3000的闭合曲线ID
        /// </summary>
        public long BLeftId { get; set; }
        /// <inheritdoc/>
        public long BRightId { get; set; }

        /// <inheritdoc/>
        public override bool InRegion(PolylineCurve region)
        {
            #region 判断墙体是否在区域内
            // Only the two endpoints are tested. The result is true when both endpoints are inside
            // or on the boundary and at least one is strictly inside. A wall lying along the
            // boundary, such as (0,0)-(1000,0) on a 0-1000 square, is rejected.
            List<Point3d> baseCurvePoints = new List<Point3d>() { BaseCurve.PointAtStart, BaseCurve.PointAtEnd };
            //去除Z轴，只算2D
            Polyline curvePoints = GetNoZPolyline(new Polyline(baseCurvePoints));
            //去除Z轴,只算2D
            var regionPolyline = GetNoZPolyline(region.ToPolyline());
            //两端都在边界上的算不在内
            return curvePoints.All(x => regionPolyline.InPolyLine(x, 1d, 0.01) || regionPolyline.OnPolyLine(x, 0.01, 1d))
                && curvePoints.Any(x => regionPolyline.InPolyLine(x, 1d, 0.01));
            #endregion
        }

        /// <inheritdoc/>
        public override bool InOrOnRegion(PolylineCurve region)
        {
            #region 判断墙体是否在区域内
            List<Point3d> baseCurvePoints = new List<Point3d>() { BaseCurve.PointAtStart, BaseCurve.PointAtEnd };
            //去除Z轴，只算2D
            Polyline curvePoints = GetNoZPolyline(new Polyline(baseCurvePoints));
            //去除Z轴,只算2D
            var regionPolyline = GetNoZPolyline(region.ToPolyline());
            // Differs from InRegion only by dropping the strictly-inside requirement, so the
            // boundary wall (0,0)-(1000,0) on a 0-1000 square passes here.
            return curvePoints.All(x => regionPolyline.InPolyLine(x, 1d, 0.01) || regionPolyline.OnPolyLine(x, 0.01, 1d));
            #endregion
        }
    }
}

/*
 * Forms the abstract base of sketch outputs, adding copy, extend and floor data to the shared
 * shape output, and tests whether the sketch lies within a plan region. Both region tests take the
 * bounding box of Segments and turn it into a world-aligned rectangle at the box centre. They then
 * flatten its corners and the region to Z = 0 and test each corner against the region.
 */
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public abstract class SketchBaseOutputDto : ShapeOutputBaseDto
    {
        /// <summary>
        /// 构件是否允许延展至楼层向上或向下
        /// </summary>
        public bool IsExtend { get; set; }
        /// <summary>
        /// 构件是否允许复制
        /// </summary>
        public bool IsCopy { get; set; } = true;
        public long CopyId { get; set; }

        public long SourceSketchId { get; set; }
        public long TypicalFloorId { get; set; }
        /// <summary>
        /// 楼层名称
        /// </summary>
        public string TypicalFloorName { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// 简写id
        /// </summary>
        public string ShortId
        {
            get
            {
                // Takes the last four characters of Id; for example, 987654321 gives "4321".
                var id = this.Id.ToString();
                return id.Substring(id.Length - 4);
            }
        }


        /// <summary>
        /// 是否在区域内，判断方法是矩形包络线的在传入的PolylineCurve之内        
        /// </summary>
        public virtual bool InRegion(PolylineCurve region)
        {
            // A sketch with no segments is never inside any region.
            if (Segments == null || !Segments.Any()) return false;
            BoundingBox boundingBox = Segments.GetBoundingBox();
            var regBox = boundingBox.GetRectangle3d(new Plane(boundingBox.Center, Vector3d.XAxis, Vector3d.YAxis));
            Polyline polyline = GetNoZPolyline(regBox.ToPolyline());
            var regionPolyline = GetNoZPolyline(region.ToPolyline());

            // Every corner must be inside or on the boundary, and at least one must be strictly
            // inside. A rectangle whose corners all lie on the region's edges therefore fails here
            // but passes InOrOnRegion.
            return polyline.All(x => regionPolyline.InPolyLine(x, 1, 0.01) || regionPolyline.OnPolyLine(x, 0.01, 1))
                && polyline.Any(x => regionPolyline.InPolyLine(x, 1, 0.01));
        }

        public static Polyline GetNoZPolyline(Polyline polyline)
        {
            // Dropping Z makes the tests plan-only, so sketches at any elevation are compared
            // against the same region.
            return new Polyline(polyline.Select(x => new Point3d(x.X, x.Y, 0)));
        }

        public static Point3d GetNoZPoint(Point3d point)
        {
            return new Point3d(point.X, point.Y, 0);
        }

        /// <summary>
        /// 是否在区域或者线上，判断方法是矩形包络线的在传入的PolylineCurve之内或者在边上      
        /// </summary>
        public virtual bool InOrOnRegion(PolylineCurve region)
        {
            if (Segments == null || !Segments.Any()) return false;
            BoundingBox boundingBox = Segments.GetBoundingBox();
            var regBox = boundingBox.GetRectangle3d(new Plane(boundingBox.Center, Vector3d.XAxis, Vector3d.YAxis));
            Polyline polyline = GetNoZPolyline(regBox.ToPolyline());
            var regionPolyline = GetNoZPolyline(region.ToPolyline());

            // Without the strictly-inside requirement, a sketch whose box exactly matches the
            // region counts as contained.
            return polyline.All(x => regionPolyline.InPolyLine(x, 1, 0.01) || regionPolyline.OnPolyLine(x, 0.01, 1));
        }
    }
}

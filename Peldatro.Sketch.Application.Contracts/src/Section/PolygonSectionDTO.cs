/*
 * Describes a rod section drawn as a custom polygon curve, reporting its widths from the curve's
 * bounding box in a fixed world XY plane.
 */
using Rhino.Geometry;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Section
{
    [Serializable]
    public class PolygonSectionDTO:RodSectionBase
    {      
        public long Id { get; set; }
        /// <summary>
        /// 截面类型
        /// </summary>
        public override SectionType Type => SectionType.Polygon;

        [Canvas(ShowEdit =true,GroupName ="自定义多边形截面")]
        public override Curve Profile { get; set; }

        public long BuildingId { get; set; }

        /// <summary>
        /// Profile must be set. Widths are measured from the local origin: a profile spanning X
        /// from -120 to 80 gives LeftWidth 120 and RightWidth 80, with fractions truncated by the
        /// int cast.
        /// </summary>
        public override int LeftWidth => -(int)Profile.GetBoundingBox(true).Min.X;

        public override int RightWidth => (int)Profile.GetBoundingBox(true).Max.X;

        public override Plane Plane {
            get
            {
                return Plane.WorldXY;
            }
        }
    }


}

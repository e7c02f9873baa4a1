/*
 * Draws an open V arrowhead from two equal arms that meet at the arrow point and spread back along
 * the shaft. It emits them only as outline segments, with no hatch. It works in the frame set by
 * ArrowheadBase, whose Y axis is the arrow direction.
 */
using static Peldatro.Geometry.SegmentTable;
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Peldatro.Geometry.Annotation.Arrow
{
    /// <summary>
    /// 开口箭头
    /// </summary>
    public class OpenArrowhead : ArrowheadBase
    {
        public OpenArrowhead(Curve shaft, Point3d pt, int scale, Plane pl = default(Plane)) : base(shaft, pt, scale, pl) { }

        public override void Build()
        {
            base.Build();
            var h = 3 * Scale;

            // 方向1
            var dir1 = new Vector3d(-Plane.YAxis);
            // Both arms start from the backward direction and are turned 45° each way, so they
            // meet at a right angle.
            var dir2 = new Vector3d(-Plane.YAxis);

            dir1.Unitize();
            dir2.Unitize();
            dir1.Rotate(Math.PI * 0.25, Plane.ZAxis);
            dir2.Rotate(-Math.PI * 0.25, Plane.ZAxis);

            // 两端点
            var pt1 = new Point3d(BasePoint);
            var pt2 = new Point3d(BasePoint);

            // At Scale 100 each arm end lands about 212 back and 212 to one side, 300 from the
            // tip.
            pt1.Transform(Transform.Translation(dir1 * h));
            pt2.Transform(Transform.Translation(dir2 * h));

            var polyline = new PolylineCurve(new List<Point3d>() { pt1, BasePoint, pt2 });
            Body = new List<Curve>();
            Body.Add(polyline);

        }


        public override void GenerateSegments()
        {
            base.GenerateSegments();

            if (SegmentStyle != null)
            {
                Segments.AddSegments(Body, SegmentStyle);
                Segments.AddSegments(Texts, SegmentStyle);
            }
            else
            {
                Segments.AddSegments(Body, "Body", System.Drawing.Color.Green);
                Segments.AddSegments(Texts, "Text", System.Drawing.Color.Green);
            }
        }
    }
}

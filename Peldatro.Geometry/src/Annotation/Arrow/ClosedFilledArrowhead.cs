/*
 * Draws a filled triangular arrowhead and emits a solid hatch plus the outline as segments. Its
 * tip is on the arrow point and its base is set back along the shaft. The geometry uses the frame
 * set by ArrowheadBase, whose Y axis points the way the arrow points.
 */
using static Peldatro.Geometry.SegmentTable;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Peldatro.Geometry.Annotation.Arrow
{
    /// <summary>
    /// 填充闭合箭头
    /// </summary>
    public class ClosedFilledArrowhead : ArrowheadBase
    {
        public ClosedFilledArrowhead(Curve shaft, Point3d pt, int scale, Plane pl = default(Plane)) : base(shaft, pt, scale, pl) { }


        public override void Build()
        {
            base.Build();
            // At Scale 100 the base corners sit 300 back from the tip and 80 apart.
            var h = 3 * Scale;
            var w = 0.8 * Scale;
            var pt1 = new Point3d(BasePoint);
            var pt2 = new Point3d(BasePoint);
            pt1.Transform(Transform.Translation(-Plane.XAxis * 0.5 * w - Plane.YAxis * h));
            pt2.Transform(Transform.Translation(Plane.XAxis * 0.5 * w - Plane.YAxis * h));

            // Repeating BasePoint closes the polyline, and GenerateSegments needs a closed curve
            // before it adds the hatch.
            var polyline = new PolylineCurve(new List<Point3d>() { BasePoint, pt1, pt2, BasePoint });
            Body = new List<Curve>();
            Body.Add(polyline);
        }

        public override void GenerateSegments()
        {
            base.GenerateSegments();

            if (Body[0].IsClosed)
            {
                Segments.AddDefaultHatchSegment(Body[0].DeepClone(), "ClosedFilledArrow", System.Drawing.Color.Green);
            }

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

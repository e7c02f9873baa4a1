/*
 * Draws a filled round dot centred on the arrow point and emits it as a hatch plus its outline.
 * The circle lies in the arrowhead frame from ArrowheadBase, so it stays in the annotation's
 * plane.
 */
using Rhino.Geometry;
using static Peldatro.Geometry.SegmentTable;
using System.Collections.Generic;
using System.Drawing;

namespace Peldatro.Geometry.Annotation.Arrow
{
    /// <summary>
    /// 实心圆点箭头
    /// </summary>
    public class FilledDotArrowhead : ArrowheadBase
    {
        public FilledDotArrowhead(Curve shaft, Point3d pt, int scale, Plane pl = default(Plane)) : base(shaft, pt, scale, pl) { }

        public override void Build()
        {
           
            base.Build();
            // The radius is 0.4 × Scale, so Scale 100 gives a dot 80 across. A full circle is
            // closed, so GenerateSegments hatches it.
            var r = 0.4 * Scale;
            var circle = new Circle(Plane, BasePoint, r );

            Body = new List<Curve>();
            Body.Add(new ArcCurve(circle));
        }


        public override void GenerateSegments()
        {
            base.GenerateSegments();
            if (Body[0].IsClosed)
            {
                Segments.AddDefaultHatchSegment(Body[0].DeepClone(), "FilledDotArrow", Color.Green);
            }
            if (SegmentStyle != null)
            {
                Segments.AddSegments(Body, SegmentStyle);
                Segments.AddSegments(Texts, SegmentStyle);
            }
            else
            {
                Segments.AddSegments(Body, "Body", Color.Green);
                Segments.AddSegments(Texts, "Text", Color.Green);
            }
        }
    }
}

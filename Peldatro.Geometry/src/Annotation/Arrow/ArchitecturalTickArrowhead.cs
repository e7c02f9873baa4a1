/*
 * Draws an architectural tick end mark and emits it as a hatch plus outline segments. The tick is
 * a thin rectangle centred on the arrow point and turned 45° off the shaft direction. The frame
 * comes from ArrowheadBase, whose constructor already calls Build, so callers only need to call
 * GenerateSegments afterwards.
 */
using Rhino.Geometry;
using static Peldatro.Geometry.SegmentTable;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Peldatro.Geometry.Annotation.Arrow
{
    /// <summary>
    /// 标记箭头
    /// </summary>
    public class ArchitecturalTickArrowhead : ArrowheadBase
    {
        public ArchitecturalTickArrowhead(Curve shaft, Point3d pt, int scale, Plane pl = default(Plane)) : base(shaft, pt, scale, pl) { }


        public override void Build()
        {
           
            base.Build();
            // The tick size scales linearly: Scale 100 gives a bar 40 by 160. Body is replaced
            // below, so only this outline is kept.
            var w = 1.6 * Scale;
            var length = 0.4 * Scale;
            var tickPlane = new Plane(Plane);
            // The plane rotates about its own origin, which is BasePoint, so the bar stays centred
            // on the arrow point.
            tickPlane.Rotate(-Math.PI * 0.25, Plane.ZAxis);
            var tickRect = new Rectangle3d(tickPlane, new Interval(-0.5 * length, 0.5 * length), new Interval(-0.5 * w, 0.5 * w));


            Body = new List<Curve>();
            Body.Add(tickRect.ToPolyline().ToPolylineCurve());
        }

        public override void GenerateSegments()
        {
            base.GenerateSegments();

            if (Body[0].IsClosed)
            {
                Segments.AddDefaultHatchSegment(Body[0].DeepClone(), "ArchitecturalTickArrow", Color.Green);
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

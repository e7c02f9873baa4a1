/*
 * Maps an ArrowheadStyle value to the arrowhead class that draws it, passing the shaft, point,
 * scale and plane straight through. Each returned object has already run Build in its constructor.
 * None yields a bare ArrowheadBase, and a value outside the enum, such as (ArrowheadStyle)7,
 * throws.
 */
using Rhino.Geometry;
using static Peldatro.Geometry.SegmentTable;
using System;

namespace Peldatro.Geometry.Annotation.Arrow
{
    /// <summary>
    /// 箭头样式
    /// </summary>
    public class ArrowheadFactory
    {
        public static ArrowheadBase CreateArrowhead(ArrowheadStyle style, Curve shaft, Point3d pt, int scale, Plane pl = default(Plane))
        {
            switch (style)
            {
                case ArrowheadStyle.OpenArrowhead:
                    return new OpenArrowhead(shaft, pt, scale, pl);
                case ArrowheadStyle.ClosedFilled:
                    return new ClosedFilledArrowhead(shaft, pt, scale, pl);
                case ArrowheadStyle.ArchitecturalTick:
                    return new ArchitecturalTickArrowhead(shaft, pt, scale, pl);
                case ArrowheadStyle.FilledDot:
                    return new FilledDotArrowhead(shaft, pt, scale, pl);
                case ArrowheadStyle.None:
                    return new ArrowheadBase(shaft, pt, scale, pl);
                default:
                    throw new Exception($"未找到合适的箭头样式");
            }
        }
    }
}

namespace Peldatro.Geometry.Annotation
{
    /// <summary>
    /// Underlying values run 0 to 4 in declaration order, with ClosedFilled as 0 and None as 4.
    /// </summary>
    public enum ArrowheadStyle { ClosedFilled, OpenArrowhead, FilledDot, ArchitecturalTick, None }
}

/*
 * Draws a break line: a straight polyline from From to To with a zigzag near its midpoint. Build
 * fixes the six vertices. BreakLineTransform and Move reposition the result. GenerateSegments
 * files the curves under the given style, or under a green "Body" default.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Peldatro.Geometry.Annotation;

public class Breakline : AnnotationBase
{
    /// <summary>
    /// Selects where the zigzag sits: 1 moves it toward To, 2 moves it toward From, and any other
    /// value leaves it centred.
    /// </summary>
    private int _offset;
    public Point3d From { get; set; }
    public Point3d To { get; set; }
    public bool IsExtend { get; set; }
    public PolylineCurve Line { get; set; }

    public Breakline(Plane pl, Point3d from, Point3d to, int scale, bool isExtend, int offset = 0)
    {
        _offset = offset;
        Plane = Plane.WorldXY;
        Plane = pl;
        From = from;
        To = to;
        Scale = scale;
        IsExtend = isExtend;
        Build();
    }

    /// <summary>
    /// Worked example for Scale 100: longLength is 200 and offset is 40. The zigzag starts 100
    /// before the midpoint. pt5 lies 50 along and 100 to one side, pt6 lies 150 along and 100 to
    /// the other side, and pt7 lies 200 along. With IsExtend, each end is pushed out by a further
    /// 200.
    /// </summary>
    public override void Build()
    {
        var scale = Scale;
        var longLength = 2 * Scale;
        var shortLength = 2 * Scale;
        var offset = longLength * 0.2;
        var pt0 = From;
        var pt1 = To;
        var dir = To - From;
        dir.Unitize();
        if (IsExtend)
        {
            pt0.Transform(Transform.Translation(-dir * shortLength));
            pt1.Transform(Transform.Translation(dir * shortLength));
        }

        var mid = (pt0 + pt1) / 2;
        var vec = new Vector3d(dir);
        // The perpendicular taken in Plane, whose sign decides which way pt5 and pt6 swing.
        vec.Rotate(Math.PI / 2, Plane.ZAxis); //逆时针旋转方向
        mid.Transform(Transform.Translation(dir * -0.5 * longLength));
        var pt5 = new Point3d(mid);
        pt5.Transform(Transform.Translation(dir * 0.25 * longLength - vec * scale));
        var pt6 = new Point3d(mid);
        pt6.Transform(Transform.Translation(dir * 0.75 * longLength + vec * scale));
        var pt7 = new Point3d(mid);
        pt7.Transform(Transform.Translation(dir * longLength));
        if (_offset != 0)
        {
            if (_offset == 1)
            {
                mid.Transform(Transform.Translation(dir * offset));
                pt5.Transform(Transform.Translation(dir * offset));
                pt6.Transform(Transform.Translation(dir * offset));
                pt7.Transform(Transform.Translation(dir * offset));
            }
            else if (_offset == 2)
            {
                mid.Transform(Transform.Translation(-dir * offset));
                pt5.Transform(Transform.Translation(-dir * offset));
                pt6.Transform(Transform.Translation(-dir * offset));
                pt7.Transform(Transform.Translation(-dir * offset));
            }
        }

        var polyline = new PolylineCurve(new List<Point3d>() { pt0, mid, pt5, pt6, pt7, pt1 });
        // Line holds the DeepClone result and Body holds the polyline itself. BreakLineTransform
        // later rebuilds Body from Line.
        Line = polyline.DeepClone();
        Body = new List<Curve> { polyline };
    }

    public void BreakLineTransform(Transform transform)
    {
        Line.Transform(transform);
        Body = new List<Curve> { Line };
    }

    /// <summary>
    /// Translates each curve of Body's DeepClone result by v and returns that list. Body is not
    /// reassigned.
    /// </summary>
    public List<Curve> Move(Vector3d v)
    {
        var copy = Body.DeepClone();
        for (var i = 0; i < copy.Count; i++)
        {
            var curve = copy[i];
            curve.Translate(v);
            copy[i] = curve;
        }

        return copy;
    }

    public override void GenerateSegments()
    {
        base.GenerateSegments();

        if (SegmentStyle != null)
        {
            Segments.AddSegments(Body, SegmentStyle);
        }
        else
        {
            //使用默认的段表配置
            Segments.AddSegments(Body, "Body", System.Drawing.Color.Green);
        }
    }
}

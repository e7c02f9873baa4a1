/*
 * Draws a leader: a polyline shaft with arrowheads made by ArrowheadFactory at both ends, and an
 * optional text label at the end. Build derives everything from LeaderLine. Merge joins another
 * leader at a shared endpoint and rebuilds. TrimByContour keeps only the parts inside or outside a
 * closed contour.
 */
using System.Collections.Generic;
using System.Linq;
using Peldatro.Geometry.Annotation.Arrow;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Peldatro.Geometry.Annotation;

/// <summary>
/// 引线对象
/// </summary>
public class Leader : AnnotationBase
{
    private Peldatro.Geometry.Annotation.Arrow.ArrowheadBase _head;
    private Peldatro.Geometry.Annotation.Arrow.ArrowheadBase _tail;
    private PeldatroText _label;
    /// <summary>
    /// Spacing passed to the label placement; set to 200 by the constructor.
    /// </summary>
    private int _spacing;
    public PolylineCurve LeaderLine { get; set; }
    public ArrowheadStyle HeadStyle { get; set; }
    public ArrowheadStyle TailStyle { get; set; }
    public string Content { get; set; }

    /// <summary>
    /// Shaft pieces placed in Body: the whole LeaderLine after Build, or the trimmed parts after
    /// TrimByContour.
    /// </summary>
    private List<Curve> _shaft = new List<Curve>();

    public Leader(Plane pl, string content, PolylineCurve leaderLine, int scale, ArrowheadStyle headStyle,
        ArrowheadStyle tailStyle)
    {
        Plane = Plane.WorldXY;
        // A null content leaves Content unchanged.
        if (content != null)
        {
            Content = content;
        }

        LeaderLine = leaderLine;
        Scale = scale;
        HeadStyle = headStyle;
        TailStyle = tailStyle;
        _spacing = 200;
        Build();
    }

    /// <summary>
    /// The head sits at the start and the tail at the end. The label is anchored at the end point
    /// in Plane's axes and is given the reversed end tangent, 2 and _spacing. With empty Content,
    /// Texts stays the empty list set by base.Build.
    /// </summary>
    public override void Build()
    {
        base.Build();

        _head = ArrowheadFactory.CreateArrowhead(HeadStyle, LeaderLine, LeaderLine.PointAtStart, Scale, Plane);
        _tail = ArrowheadFactory.CreateArrowhead(TailStyle, LeaderLine, LeaderLine.PointAtEnd, Scale, Plane);

        if (Content.IsNotNullOrEmpty())
        {
            LeaderLine.ClosestPoint(LeaderLine.PointAtEnd, out var t);
            var tan = LeaderLine.TangentAt(t);
            var pt = new Point3d(LeaderLine.PointAtEnd);
            var plane = new Plane(pt, Plane.XAxis, Plane.YAxis);
            _label = Content.CreatePeldatroTextWithAdjustPosition(plane, -tan, 2, _spacing, Scale,
                TextHorizontalAlignment.Center, TextJustification.Center, false, "微软雅黑", TextVerticalAlignment.Middle);
            Texts = new List<PeldatroText> { _label };
        }

        _shaft.Clear();
        _shaft.Add(LeaderLine);
        Body.AddRange(_shaft);
        Body.AddRange(_head.Body);
        Body.AddRange(_tail.Body);
    }

    /// <summary>
    /// Joins only when the other leader's end is within 0.1 of this start, or its start is within
    /// 0.1 of this end. The joined curve must be a polyline. On success the arrowheads and label
    /// are rebuilt; on any false return this leader is left unchanged.
    /// </summary>
    public bool Merge(Leader another)
    {
        var point = another.LeaderLine.PointAtEnd;
        if (!point.EpsilonEquals(LeaderLine.PointAtStart, 0.1))
        {
            point = another.LeaderLine.PointAtStart;
            if (!point.EpsilonEquals(LeaderLine.PointAtEnd, 0.1))
            {
                return false;
            }
        }

        var mergedCurves = Curve.JoinCurves(new[]
        {
            another.LeaderLine, LeaderLine
        }, 0.2);

        var first = mergedCurves[0];
        if (!first.TryGetPolyline(out var polyline)) return false;
        LeaderLine = polyline.ToPolylineCurve();
        Build();
        return true;
    }

    /// <summary>
    /// Returns false without changes for an open contour, or for zero or more than two visible
    /// parts. With two parts only the shaft changes; the arrowheads, label and LeaderLine stay as
    /// before. With one part the arrowheads and label move to that part, and LeaderLine follows it
    /// if it is a polyline.
    /// </summary>
    public bool TrimByContour(PolylineCurve contour, bool inside)
    {
        if (!contour.IsClosed) return false;

        var visibleParts = CurveExtend.TrimByContour(LeaderLine, contour, Plane, inside).ToList();

        if (visibleParts.Count == 0)
        {
            return false;
        }

        if (visibleParts.Count > 2)
        {
            return false;
        }

        if (visibleParts.Count == 2)
        {
            _shaft = visibleParts;
        }

        if (visibleParts.Count == 1)
        {
            _head = ArrowheadFactory.CreateArrowhead(HeadStyle, visibleParts[0], visibleParts[0].PointAtStart, Scale,
                Plane);
            _tail = ArrowheadFactory.CreateArrowhead(TailStyle, visibleParts[0], visibleParts[0].PointAtEnd, Scale,
                Plane);

            if (Content.IsNotNullOrEmpty())
            {
                visibleParts[0].ClosestPoint(visibleParts[0].PointAtEnd, out var t);
                var tan = visibleParts[0].TangentAt(t);
                var pt = new Point3d(visibleParts[0].PointAtEnd);
                var plane = new Plane(pt, Plane.XAxis, Plane.YAxis);
                _label = Content.CreatePeldatroTextWithAdjustPosition(plane, -tan, 2, _spacing, Scale,
                    TextHorizontalAlignment.Center, TextJustification.Center, false, "微软雅黑", TextVerticalAlignment.Middle);
                Texts = new List<PeldatroText> { _label };
            }

            _shaft = visibleParts;
            if (visibleParts[0].TryGetPolyline(out var polyline))
            {
                LeaderLine = polyline.ToPolylineCurve();
            }
        }

        Body.Clear();
        Body.AddRange(_shaft);
        Body.AddRange(_head.Body);
        Body.AddRange(_tail.Body);
        return true;
    }

    /// <summary>
    /// Returns an empty list unless both curves convert to polylines. Otherwise each returned
    /// segment becomes a LineCurve.
    /// </summary>
    private IEnumerable<Curve> PolylineTrimContour(PolylineCurve contour, PolylineCurve visibleRange, bool inner,
        bool contanisOverLap)
    {
        if (contour.TryGetPolyline(out var polyline) && visibleRange.TryGetPolyline(out var range))
        {
            return polyline.PolylineTrimByContour(range, inner, contanisOverLap).Select(x => new LineCurve(x))
                .ToList();
        }

        return new List<Curve>();
    }
    
    /// <summary>
    /// With no style, both Body and Texts fall back to green segments.
    /// </summary>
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
            //使用默认的段表配置
            Segments.AddSegments(Body, "Body", System.Drawing.Color.Green);
            Segments.AddSegments(Texts, "Text", System.Drawing.Color.Green);
        }
    }
}

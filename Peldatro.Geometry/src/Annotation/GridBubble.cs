/*
 * Builds one grid-axis bubble: a leader running outward from the grid line's tip, a circle at its
 * end, and the grid number centred inside. SetPlane, called by Build, aligns a local plane with
 * the grid direction. SideShift and UpShift move the circle and text afterwards. CancelSideShift
 * restores the built layout by calling Build again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Peldatro.Geometry.Annotation;

/// <summary>
/// 网格气泡类，由圆圈，引线，文字等构成
/// </summary>
public class GridBubble : AnnotationBase
{
    private Line _leaderLine;
    /// <summary>
    /// Plane given to the constructor. It supplies the Z axis for SetPlane and the text
    /// orientation.
    /// </summary>
    private Plane _plane;
    private Line _turningLine;
    /// <summary>
    /// True after SideShift; reset by CancelSideShift.
    /// </summary>
    public bool SideShifted { get; private set; }
    public int DimensionStacksCount { get; set; }

    #region Properties

    public Circle Bubble { get; set; }
    public Curve GridCurve { get; set; }
    public Point3d Tip { get; set; }
    public string GridNumber { get; set; }

    #endregion

    #region Constructors

    public GridBubble()
    {
    }

    public GridBubble(Curve gridCurve, Point3d tip, string gridNumber, int scale, string[] parentLayers,
        SegmentTable.SegmentStyle segmentStyle, int dimensionStacksCount, Plane plane) : base(scale, parentLayers, segmentStyle)
    {
        GridCurve = gridCurve;
        Tip = tip;
        GridNumber = gridNumber;
        DimensionStacksCount = dimensionStacksCount;
        _plane = plane;
        Build();
    }

    /// <summary>
    /// This constructor does not call Build, so Bubble, Body and Texts stay unset until the caller
    /// builds.
    /// </summary>
    public GridBubble(Curve gridCurve, Point3d tip, string gridNumber, int scale, string[] parentLayers,
        SegmentTable.SegmentStyle segmentStyle) : base(scale, parentLayers, segmentStyle)
    {
        GridCurve = gridCurve;
        Tip = tip;
        GridNumber = gridNumber;
    }

    #endregion

    /// <summary>
    /// Sets Plane at Tip with its X axis along the grid tangent, pointing away from the curve. If
    /// Tip lies within 1.0 of the curve's start, the tangent is reversed; at the end it already
    /// points outward. The Y axis is the tangent rotated 90 degrees about the given plane's Z axis.
    /// </summary>
    public void SetPlane(Plane plane)
    {
        GridCurve.ClosestPoint(Tip, out var t0);
        var tan = GridCurve.TangentAt(t0);
        if (Tip.EpsilonEquals(GridCurve.PointAtStart, 1.0))
        {
            tan.Reverse();
        }
        
        var normalize = new Vector3d(tan);
        normalize.Rotate(Math.PI / 2, plane.ZAxis);
        Plane = new Plane(Tip, tan, normalize);
    }

    public override void Build()
    {
        // Example: Scale 100 with one dimension stack gives a leader of 1600 and a radius of 400.
        // The circle centre then sits 2000 from Tip, so the circle touches the leader's end.
        var leaderLength = 8 * (DimensionStacksCount + 1) * Scale;
        var radius = 4 * Scale;

        SetPlane(_plane);
        _leaderLine = new Line(Tip, Plane.XAxis, leaderLength);
        var circle = new Circle(Plane, radius);
        circle.Transform(Transform.Translation(Plane.XAxis * (leaderLength + radius)));
        // The text uses the axes of _plane rather than the grid-aligned Plane, so its orientation
        // does not follow the grid direction.
        var normalize = new Plane(circle.Center, _plane.XAxis, _plane.YAxis);
        var text = CreateTextEntity(GridNumber, normalize, (double)Scale / 100, radius);

        Texts = new List<PeldatroText> { text };

        // Order matters: SideShift and UpShift replace index 0 (leader) and index 1 (circle).
        Body = new List<Curve>();
        Body.Add(new LineCurve(_leaderLine));
        Body.Add(new ArcCurve(circle));
        Bubble = circle;
    }

    /// <summary>
    /// Text height depends on character count: 1 gives 450, 2 gives 350, 3 gives 250 and 4 gives
    /// 190. Longer numbers keep the 450 used at creation.
    /// </summary>
    private PeldatroText CreateTextEntity(string gridNumber, Plane textPlane, double scale, double radius)
    {
        const int textHeight = 450;
        var peldatroTextObject = gridNumber.CreatePeldatroText(textPlane, textHeight, scale, TextHorizontalAlignment.Center,
            TextJustification.Center, false, "微软雅黑", TextVerticalAlignment.Middle);
        
        //这里指定文字高度
        if (gridNumber.Count() == 1)
        {
            peldatroTextObject.TextHeight = 450;
        }
        else if (gridNumber.Count() == 2)
        {
            peldatroTextObject.TextHeight = 350;
        }
        else if (gridNumber.Count() == 3)
        {
            peldatroTextObject.TextHeight = 250;
        }
        else if (gridNumber.Count() == 4)
        {
            peldatroTextObject.TextHeight = 190;
        }

        return peldatroTextObject;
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
            //使用默认的段表配置
            Segments.AddSegments(Body, "Body", System.Drawing.Color.Green);
            Segments.AddSegments(Texts, "Text", System.Drawing.Color.Black);
        }
    }

    /// <summary>
    /// 错位
    /// </summary>
    /// <param name="pt"></param>
    public void SideShift(Point3d pt)
    {
        var dir = Bubble.Center - pt;
        dir.Unitize();
        var circle = Bubble;
        var offset = (int)circle.Radius;
        circle.Transform(Transform.Translation(dir * offset));
        foreach (var text in Texts)
        {
            text.Transform(Transform.Translation(dir * offset));
        }

        _turningLine = new Line(_leaderLine.To, Plane.XAxis + dir, 2 * offset * Math.Sin(Math.PI / 4) - offset);
        Body.Add(new LineCurve(_turningLine));
        SideShifted = true;

        Body[1] = new ArcCurve(circle);
        Bubble = circle;
    }

    /// <summary>
    /// Build replaces Body, Texts and the leader, so the turning line and any UpShift are dropped
    /// too.
    /// </summary>
    public void CancelSideShift()
    {
        Build();
        SideShifted = false;
    }

    /// <summary>
    /// Moves the circle and text two radii further along the X axis, and lengthens the leader from
    /// Tip by the same amount.
    /// </summary>
    public void UpShift()
    {
        var circle = Bubble;
        var offset = (int)circle.Radius;
        circle.Transform(Transform.Translation(Plane.XAxis * offset * 2));
        foreach (var text in Texts)
        {
            text.Transform(Transform.Translation(Plane.XAxis * offset * 2));
        }

        _leaderLine = new Line(Plane.Origin, Plane.XAxis, _leaderLine.Length + offset * 2);
        Body[0] = new LineCurve(_leaderLine);

        Body[1] = new ArcCurve(circle);
        Bubble = circle;
    }
}

/*
 * Builds chained linear dimensions between successive points. Each LinearDimension draws two
 * extension lines, a dimension line offset from the measured points, 45° tick end marks and a
 * centred length label. It lays these out in local coordinates and maps them onto a frame aligned
 * with its point pair. LinearDimensionManager makes one dimension per neighbouring pair, builds
 * each, then lifts the label of a dimension whose estimated label box overlaps its predecessor's.
 * Segments are generated on request after that, so the lifted positions are the ones emitted.
 */
using Rhino.Geometry;
using static Peldatro.Geometry.SegmentTable;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Point3d = Rhino.Geometry.Point3d;

namespace Peldatro.Geometry.Annotation
{
    public class LinearDimension : AnnotationBase
    {
        public (Point3d pt1, Point3d pt2) PointPair { get; set; }
        public double Spacing
        {
            get
            {
                return (PointPair.pt2 - PointPair.pt1).Length;
            }
        }
        public int OffsetValue { get; set; }
        /// <summary>
        /// These are the tick rectangles at the two ends of the dimension line. Only Build sets
        /// them, and they are kept out of Body so GenerateSegments can hatch them separately.
        /// </summary>
        public (Curve mark1, Curve mark2) EndMarks { get; set; }
        /// <summary>
        /// Set by MoveUpText. The manager skips comparing the next dimension against a label that
        /// has already been lifted.
        /// </summary>
        public bool IsTextMoved { get; set; }
        /// <summary>
        /// Chooses the label format in Build: Spacing divided by 100 with an m suffix, or Spacing
        /// as it is.
        /// </summary>
        public bool InMeters
        { get; set; }



        public LinearDimension() : base()
        {

        }

        public LinearDimension((Point3d pt1, Point3d pt2) pointPair, int offsetValue, int scale, string[] parentLayers, SegmentStyle segmentStyle, Plane plane = default(Plane)) : base(scale, parentLayers, segmentStyle) 
        {
            PointPair = pointPair;
            OffsetValue = offsetValue;
            // Only the normal of this plane matters after Build, because SetPlane replaces the
            // frame but rotates about the current Z axis.
            Plane = plane == default(Plane) ? Plane.WorldXY : plane;
        }

        public void MoveUpText()
        {
            var text = Texts.First();
            // First throws on an empty list, so Build must have made the label. The label is
            // lifted 3.5 × Scale along the dimension's Y axis, 350 at Scale 100, and the list is
            // rebuilt holding just that label.
            text.Transform(Transform.Translation(Plane.YAxis * 3.5 * Scale));

            Texts = new List<PeldatroText>() { text };
            IsTextMoved = true;
        }

        public void SetPlane()
        {
            // X runs from pt2 toward pt1 with the origin at pt1, so pt2 lies at local (-Spacing,
            // 0) and Build draws toward -X from the origin.
            var xAxis = PointPair.pt1 - PointPair.pt2;
            xAxis.Unitize();
            var yAxis = new Vector3d(xAxis);
            // Turning X by -90° about the normal puts Y on its right. The extension lines and the
            // label grow toward that side.
            yAxis.Rotate(-Math.PI * 0.5, Plane.ZAxis);
            Plane = new Plane(PointPair.pt1, xAxis, yAxis);
        }

        public override void Build()
        {
            SetPlane();
            Body = new List<Curve>();
            Texts = new List<PeldatroText>();
            // fai is the offset of the dimension line and gou the gap left at the measured point.
            // The int casts truncate, so Scale 5 gives tall1 12, a tick 7 by 2 and a text height
            // of 12.
            var fai = OffsetValue;
            var gou = 3 * Scale;
            var tall1 = (int)(2.5 * Scale);
            var dimRect3Height = (int)(1.4 * Scale);
            var dimRect3Width = (int)(0.4 * Scale);
            var textHeight = (int) (2.5 * Scale);
            // 绘制边线1
            var line = new LineCurve(new Point3d(0, gou, 0), new Point3d(0, fai + tall1, 0));

            // Extension line at local x 0, running from the gap up to tall1 past the dimension
            // line. The mapping places the local origin on pt1.
            line.Transform(Transform.PlaneToPlane(Plane.WorldXY, Plane));

            var curve1 = line.DuplicateCurve();
            // The same line shifted by Spacing along -X becomes the extension line at pt2.
            curve1.Transform(Transform.Translation(-Plane.XAxis * Spacing));

            Body.Add(line);
            Body.Add(curve1);

            // 绘制边线2
            var point2 = new Point3d(0, fai, 0);
            var point3 = new Point3d(new Point3d(-Spacing, fai, 0));
            var extarctLine = new LineCurve(point2, point3);
            extarctLine.Transform(Transform.PlaneToPlane(Plane.WorldXY, Plane));
            Body.Add(extarctLine);

            var p1 = new Point3d(extarctLine.PointAtStart);
            var p2 = new Point3d(extarctLine.PointAtEnd);
            // Each tick is made centred on the plane origin with its long side along X. It is
            // turned 45° there and only then moved to a line end, so it turns about its own
            // centre.
            var rec3 = new Rectangle3d(Plane, new Interval(-dimRect3Height * 0.5, dimRect3Height * 0.5), new Interval(-dimRect3Width * 0.5, dimRect3Width * 0.5));
            var rec4 = new Rectangle3d(Plane, new Interval(-dimRect3Height * 0.5, dimRect3Height * 0.5), new Interval(-dimRect3Width * 0.5, dimRect3Width * 0.5));
            rec3.Transform(Transform.Rotation(Math.PI / 4, Plane.ZAxis, Plane.Origin));
            rec4.Transform(Transform.Rotation(Math.PI / 4, Plane.ZAxis, Plane.Origin));

            rec3.Transform(Transform.Translation(p1 - Plane.Origin));
            rec4.Transform(Transform.Translation(p2 - Plane.Origin));
            EndMarks = (rec3.ToPolyline().ToPolylineCurve(), rec4.ToPolyline().ToPolylineCurve());

            // 文字
            var pointCenter = extarctLine.MidPoint();
            pointCenter.Transform(Transform.Translation(Plane.YAxis * tall1));
            var textPlane = new Plane(pointCenter, Plane.XAxis, Plane.YAxis);
            string text;
            // For example, Spacing 4250 gives "42.5m" with InMeters set and "4250" without.
            if (InMeters)
            {
                text = $"{Math.Round(Spacing / 100, 2)}m";
            }
            else
            {
                text = $"{Math.Round(Spacing, 2)}";
            }

            var textgeo = text.CreatePeldatroText(textPlane, textHeight, 1.0, Rhino.DocObjects.TextHorizontalAlignment.Center, textJustification: TextJustification.Center);
            Texts.Add(textgeo);
        }

        public (double MaxWidth, double MaxHeight) GetTextLengthWidth()
        {
            return (Texts.GetBoundingBox().Max.X - Texts.GetBoundingBox().Min.X, Texts.GetBoundingBox().Max.Y - Texts.GetBoundingBox().Min.Y);
        }

        public BoundingBox GetTextBoundingBox()
        {
            // Stays Empty when there is no label. An intersection with an Empty box is never
            // valid, so the manager never lifts text on that account.
            var bbox = BoundingBox.Empty;
            var t = Texts.FirstOrDefault();
            if (t != null)
            {
                // The label footprint is estimated, not measured. Its half width is height × 0.5 ×
                // 2.93 plus a gap of 25, and its half height is height × 0.5 plus 25, both
                // multiplied by size.
                var width = 2.93;
                var size = Scale * 1.0 / 100;
                // Scale is an int, so this branch applies only for Scale 1 or less. At Scale 100,
                // size is 1, and a text height of 250 gives half extents of 391.25 and 150.
                if (Scale <= 1.1) size = Scale;
                var height = t.TextHeight;
                var gap = 25;
                var xform = Transform.PlaneToPlane(t.Plane, Plane.WorldXY);
                var rect = new Rectangle3d(t.Plane, new Interval(-((height * 0.5 * width) + gap) * size, ((height * 0.5 * width) + gap) * size), new Interval(-(height * 0.5 + gap) * size, (height * 0.5 + gap) * size));
                // Mapping into WorldXY gives a box aligned with the text's own axes. The inverse
                // then maps its corners back and re-boxes them on world axes, so a tilted label
                // yields a larger enclosing box.
                var transformBbox = rect.ToPolyline().ToPolylineCurve().GetBoundingBox(xform);
                xform.TryGetInverse(out var reverseXform);
                transformBbox.Transform(reverseXform);

                var box2 = transformBbox.DeepClone();
                // A copy raised 10 along world Z is merged in, which gives the box a depth of 10.
                box2.Transform(Transform.Translation(Vector3d.ZAxis * 10));
                transformBbox = BoundingBox.Union(transformBbox, box2);
                bbox = transformBbox;
            }
            return bbox;
        }
        public override void GenerateSegments()
        {
            base.GenerateSegments();

            if (SegmentStyle != null)
            {
                Segments.AddSegments(Body, SegmentStyle);
                Segments.AddSegments(Texts, SegmentStyle);

                // 细节符号可能绘制多条轮廓线，需要区分
                if (EndMarks.mark1.IsClosed)
                {
                    // Only mark1 is tested, because both marks come from identical rectangles. The
                    // copy adds a hatch pattern name and keeps the display order, line type,
                    // viewports, layer and scale; its other fields stay at their defaults.
                    SegmentStyle hatchSeg1 = new SegmentStyle
                    {
                        DisplayOrder = SegmentStyle.DisplayOrder,
                        LineTypeName = SegmentStyle.LineTypeName,
                        ViewPortTypeNames = SegmentStyle.ViewPortTypeNames,
                        Layer =
                    SegmentStyle.Layer,
                        HatchPatternName = "单一颜色",
                        Scale = SegmentStyle.Scale,
                    };
                    Segments.AddSegments(new List<Curve>() { EndMarks.mark1, EndMarks.mark2}, hatchSeg1);

                }
                else
                {
                    Segments.AddSegments(new List<Curve>() { EndMarks.mark1, EndMarks.mark2 }, SegmentStyle);
                }
            }
            else
            {
                Segments.AddSegments(Body, "Body", System.Drawing.Color.Green);

                Segments.AddSegments(Texts, "Text", System.Drawing.Color.Black);

                // 细节符号可能绘制多条轮廓线，需要区分
                if (EndMarks.mark1.IsClosed)
                {

                    Segments.AddDefaultHatchSegment(EndMarks.mark1, "EndMark", System.Drawing.Color.Green);
                    Segments.AddDefaultHatchSegment(EndMarks.mark2, "EndMark", System.Drawing.Color.Green);
                }
                else
                {
                    Segments.AddSegments(new List<Curve>() { EndMarks.mark1, EndMarks.mark2 }, "EndMark", System.Drawing.Color.Green, 10);
                    
                }
            }
        }


    }

    /// <summary>
    /// 轴网标注线管理器
    /// 从轴网中获取尺寸标注
    /// </summary>
    public class LinearDimensionManager : IEnumerable
    {
        /// <summary>
        /// Null until Build runs, so enumeration and GetSegments need Build to have run first.
        /// </summary>
        public List<LinearDimension> Dimensions { get; private set; }
        public int Scale;
        public List<Point3d> PointColumns;
        public int OffsetValue;
        public Plane Plane { get; private set; }

        private SegmentStyle _segmentStyle;
        private string[] _parentLayers;

        public LinearDimensionManager(List<Point3d> pointColumns, int offsetValue, int scale, string[] parentLayers, SegmentStyle segmentStyle, Plane plane = default(Plane))
        {
            PointColumns = pointColumns;
            OffsetValue = offsetValue;
            Scale = scale;
            Plane = plane == default(Plane) ? Plane.WorldXY : plane;
            _parentLayers = parentLayers;
            _segmentStyle = segmentStyle;
        }

        public IEnumerator GetEnumerator()
        {
            return Dimensions.GetEnumerator();
        }

        public List<Segment> GetSegments()
        {
            // 生成Segment是不定的，当处于调整轴网文字的位置时
            // 会影响其他Segment的生成
            // 因此，在返回segment之前，重新为每个LinearDimension生成对应的segment
            Dimensions.ForEach(d => d.GenerateSegments());
            return Dimensions.SelectMany(x=>x.Segments).ToList();
        }

        public void Build()
        {
            Dimensions = new List<LinearDimension>();
            // 构造pointpair
            List<(Point3d pt1, Point3d pt2)> pointPairs = new List<(Point3d pt1, Point3d pt2)>();
            // N points give N-1 pairs, so fewer than two points make no dimension.
            for (int i = 1; i < PointColumns.Count; i++)
            {
                pointPairs.Add((PointColumns[i - 1], PointColumns[i]));
            }

            foreach (var pointPair in pointPairs)
            {
                var dimesion = new LinearDimension(pointPair, OffsetValue, Scale, _parentLayers, _segmentStyle, Plane);
                dimesion.Build();
                Dimensions.Add(dimesion);
            }


            // 调整轴网文字位置
            for (int i = 1; i < Dimensions.Count; i++)
            {
                // A dimension whose predecessor was lifted is not compared. Three crowded spans
                // therefore come out low, high, low rather than all lifted.
                if (!Dimensions[i - 1].IsTextMoved)
                {
                    var bbox1 = Dimensions[i - 1].GetTextBoundingBox();
                    var bbox2 = Dimensions[i].GetTextBoundingBox();
                    var intersect = BoundingBox.Intersection(bbox1, bbox2);

                    if (intersect.IsValid)
                    {
                        Console.WriteLine("移动了轴网尺寸标注文字");
                        Dimensions[i].MoveUpText();
                        Dimensions[i].IsTextMoved = true;
                    }
                }
            }
        }
    }
}

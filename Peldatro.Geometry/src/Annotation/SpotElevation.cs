/*
 * Draws a spot elevation symbol: a triangle pointing at the level, a horizontal tail line, and
 * elevation text stacked above the tail end. The leader type also gets a line from a picked point
 * to the symbol. Build lays everything out from Plane's origin and axes, and the two reverse flags
 * mirror the symbol left-right and up-down. GenerateSegments turns Body and Texts into segments
 * except for the MasterPlan type. Only the second constructor calls Build and GenerateSegments
 * itself; the others leave both calls to the caller.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Line = Rhino.Geometry.Line;
using Curve = Rhino.Geometry.Curve;
using System.Drawing;
using Rhino;
using System.ComponentModel.DataAnnotations.Schema;
using static Peldatro.Geometry.SegmentTable;

namespace Peldatro.Geometry.Annotation
{
    /// <summary>
    /// 标高类
    /// <br>标高文字的Plane与标高几何图形相同</br>
    /// </summary>
    [NotMapped]
    public class SpotElevation : AnnotationBase
	{
		/// <summary>
		/// 标高数据
		/// <br>可以是正值，也可以是负值</br>
		/// </summary>
		public List<string> Elevations { get; set; }
		/// <summary>
		/// 标高是否反向
		/// </summary>
		public bool HorizontalReverse { get; set; }

        /// <summary>
        /// 垂直方向是否反向
        /// </summary>
        public bool VerticalReverse { get; set; }

        /// <summary>
        /// Build uses this height when it is positive and 3 × Scale otherwise.
        /// </summary>
        public int TextHeight { get; set; }

        /// <summary>
        /// The triangle's tip is Plane's origin.
        /// </summary>
        private Triangle3d _triangle;
        /// <summary>
        /// Left at its default for MasterPlan, so Build's validity check skips it.
        /// </summary>
        private Line _tailLine;

        /// <summary>
        /// 标高引线
        /// </summary>
        private Line _leaderLine;

        /// <summary>
        /// 根据位置，生成正确类型的标高文字(System.Windows.Media.FlowDirection.LeftToRight 和 System.Windows.Media.FlowDirection.RightToLeft)3对应到Rhino中
        /// </summary>
        private PeldatroText _text;

        /// <summary>
        /// Build treats only MasterPlan differently. General and LeaderLine draw alike and differ
        /// only by the leader line, which only the leader constructor sets.
        /// </summary>
        public SpotElevationType Type { get; set; }

        /// <summary>
        /// Set only by the leader constructor. Elsewhere it stays default(Plane), whose zero X axis
        /// makes the -1 test in Build false.
        /// </summary>
        private Plane _locatePlane { get; set; }

        /// <summary>
        /// 一般标高
        /// </summary>
        /// <param name="elevations"></param>
        /// <param name="horizontalReverse"></param>
        /// <param name="verticalReverse"></param>
        /// <param name="scale"></param>
        /// <param name="plane"></param>
        /// <param name="segmentStyle"></param>
        /// <param name="parentLayers"></param>
        public SpotElevation(List<string> elevations, bool horizontalReverse, bool verticalReverse, int scale, Plane plane,SegmentTable.SegmentStyle segmentStyle, string[] parentLayers, int textHeight ) : base(scale, parentLayers, segmentStyle)
        {
            Elevations = elevations;
            HorizontalReverse = horizontalReverse;
            VerticalReverse = verticalReverse;
            Plane = plane;
            TextHeight = textHeight;
        }

        /// <summary>
        /// 标高构建函数
		/// <br>标高文字左下角与命令路径所选第一个点相同</br>
        /// </summary>
        /// <param name="elevations"></param>
        /// <param name="type"></param>
        /// <param name="plane"></param>
        public SpotElevation(List<string> elevations, SpotElevationType type, Plane plane, int scale, bool horizontalReverse, bool verticalReverse)
        {
            Elevations = elevations;
            Type = type;
            Plane = plane;
            Scale = scale;
            HorizontalReverse = horizontalReverse;
            VerticalReverse = verticalReverse;
            // This runs Build at once with TextHeight still 0, so Build falls back to 3 × Scale.
            Build();
            GenerateSegments();
        }

        /// <summary>
        /// 箭头指向类型标高
        /// </summary>
        /// <param name="elevations"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="scale"></param>
        /// <param name="verticalReverse">考虑apervstyle中没有相关属性，添加传入参数</param>
        /// <param name="horizontalReverse"></param>
        /// <param name="segmentStyle"></param>
        /// <param name="parentLayers"></param>
        public SpotElevation(List<string> elevations, Point3d pt1, Point3d pt2, int scale, bool verticalReverse, bool horizontalReverse, string[] parentLayers, SegmentStyle segmentStyle, Plane locatePlane) : base(scale, parentLayers, segmentStyle)
        {
            Elevations = elevations;
            Type = SpotElevationType.LeaderLine;
            HorizontalReverse = horizontalReverse;
            VerticalReverse = verticalReverse;
            _locatePlane = locatePlane;

            // The frame has its origin at pt2, X pointing from pt1 to pt2, and Y turned +90° about
            // the locating plane's normal. The triangle tip therefore lands on pt2.
            var xAxis = new Vector3d(pt2 - pt1);
            var yAxis = new Vector3d(xAxis);
            yAxis.Rotate(Math.PI / 2, locatePlane.ZAxis);
            Plane = new Plane(pt2, xAxis, yAxis);

            // 构建标高引出线
            var pt = new Point3d(pt2);
            xAxis.Unitize();
            // The leader runs from pt1 to 3 × scale past pt2 in the same direction. For example,
            // pt1 (0,0,0), pt2 (100,0,0) and scale 1 end it at (103,0,0).
            pt.Transform(Transform.Translation(xAxis * 3 * scale));
            _leaderLine = new Line(pt1, pt);
        }


        /// <summary>
        /// 设置在Build前重设scale
        /// </summary>
        public SpotElevation() : base()
        {

        }
        public override void Build()
        {
            base.Build();
            // 基础参数
            var w = 3 * Scale;
            var tailLineLength = 9 * Scale;
            var textHeight = TextHeight > 0 ? TextHeight : 3 * Scale;

            // text名称
            var text = String.Join("\r\n", Elevations);

            #region 标高几何
            // 0:无,1:正,-1:负
            var hReverse = 1;
            var vReverse = 1;
            if (HorizontalReverse)
            {
                hReverse = -1;
            }

            if (VerticalReverse)
            {
                vReverse = -1;
            }
            var origin = Plane.Origin;
            var pt1 = new Point3d(origin);
            var pt2 = new Point3d(origin);

            // With no reversal at Scale 1 the corners land at local (-3,3) and (3,3) above the
            // tip. Each flag negates one axis, which mirrors the symbol.
            var direction1 = Plane.YAxis * w * vReverse - Plane.XAxis * w * hReverse;
            var direction2 = Plane.YAxis * w * vReverse + Plane.XAxis * w * hReverse;

            // point3 为标高文字框起始点
            var direction3 = (Plane.YAxis * (w + textHeight * Elevations.Count) * vReverse + Plane.XAxis * (w + tailLineLength) * hReverse);

            // The text origin sits above the far end of the tail, raised one text height per
            // elevation line beyond the triangle's top. At Scale 1 with two lines of height 3 this
            // is local (12, 9).
            pt1.Transform(Transform.Translation(direction1));
            pt2.Transform(Transform.Translation(direction2));

            _triangle = new Triangle3d(origin, pt1, pt2);
            var triangleBody = _triangle.ToPolyline().ToPolylineCurve();
            Body.Add(triangleBody);

            // A copy of Plane moved to the text origin, so the text shares the symbol's
            // orientation.
            var plane = new Plane(Plane);
            plane.Translate(direction3);
            
            // MasterPlan centres the text on that point and gets no tail line.
            if(Type == SpotElevationType.MasterPlan)
            {
                // 标高文字
                _text = text.CreatePeldatroText(plane, textHeight, 1.0, Rhino.DocObjects.TextHorizontalAlignment.Center, textJustification: TextJustification.Center);
            }
            else
            {
                // 水平连接线与文字
                _tailLine = new Line(pt2, Plane.XAxis * hReverse, tailLineLength);
                
                // A dot product of -1 means Plane's X runs opposite the locating plane's X.
                // Turning the text plane half a turn makes its X match the locating plane's X.
                if ((Plane.XAxis * _locatePlane.XAxis) == -1)
                {
                    plane.Rotate(Math.PI, Plane.ZAxis);
                    _text = text.CreatePeldatroText(plane, textHeight, 1.0, Rhino.DocObjects.TextHorizontalAlignment.Left, textJustification: TextJustification.Left);
                }
                else
                {
                    // The alignment keeps the text over the tail. Without reversal the tail runs
                    // +X and right-aligned text ends at its tip; with reversal the tail runs -X
                    // and left-aligned text extends back over it.
                    if (HorizontalReverse)
                    {
                        _text = text.CreatePeldatroText(plane, textHeight, 1.0, Rhino.DocObjects.TextHorizontalAlignment.Left, textJustification: TextJustification.Left);
                        
                    }
                    else
                    {
                        _text = text.CreatePeldatroText(plane, textHeight, 1.0, Rhino.DocObjects.TextHorizontalAlignment.Right, textJustification: TextJustification.Right);
                    }
                }



            }

            // The tail and leader lines are added only when they have been set.
            if (_tailLine.IsValid)
            {
                var elevationLine = new LineCurve(_tailLine);
                Body.Add(elevationLine);
            }
            if (_leaderLine.IsValid)
            {
                var leadLine = new LineCurve(_leaderLine);
                Body.Add(leadLine);
            }

            // The text is added even for MasterPlan, although GenerateSegments emits no Body or
            // Text segments of its own for that type.
            Texts.Add(_text);
            #endregion
        }

        public override void GenerateSegments()
        {
            base.GenerateSegments();
            // For MasterPlan only base.GenerateSegments runs.
            if (Type != SpotElevationType.MasterPlan)
            {
                if (SegmentStyle == null)
                {
                    // Without a style, outlines are green and text is black.
                    Segments.AddSegments(Body, "Body", Color.Green);
                    
                    Segments.AddSegments(Texts, "Text", Color.Black);
                }
                else
                {
                    Segments.AddSegments(Body, SegmentStyle);
                    Segments.AddSegments(Texts, SegmentStyle);
                }
            }
        }
    }

    /// <summary>
    /// 标高类型
    /// <br>文字显示位置不同</br>
    /// </summary>
    public enum SpotElevationType { General, LeaderLine, MasterPlan}
}

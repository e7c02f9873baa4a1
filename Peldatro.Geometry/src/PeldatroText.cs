/*
 * Serializable description of a text annotation. GetTextEntity builds a new Rhino TextEntity from
 * it on each call, and Transform moves only the plane, leaving height and scale as set.
 */
namespace Peldatro.Geometry
{
	#region Usings
	using Rhino.DocObjects;
	using Rhino.Geometry;
	using System;
	using System.ComponentModel.DataAnnotations.Schema;
	#endregion

	[Serializable]
    [NotMapped]
    public class PeldatroText
    {
        #region Properties
        /// <summary>
        /// 水平对齐方式
        /// </summary>
        public TextHorizontalAlignment TextHorizontalAlignment { get; set; }
        /// <summary>
        /// 竖直对齐方式
        /// </summary>
        public TextVerticalAlignment TextVerticalAlignment { get; set; }
        /// <summary>
        /// 文字高度
        /// </summary>
        public double TextHeight { get; set; }
        /// <summary>
        /// 文字缩放比例
        /// </summary>
        public double DimensionScale { get; set; }
        /// <summary>
        /// 是否绘制文字边框
        /// </summary>
        public bool DrawTextFrame { get; set; }
        /// <summary>
        /// 文字
        /// </summary>
        public string PlainText { get; set; }
        /// <summary>
        /// 文字字体
        /// </summary>
        public string Font { get; set; }
        /// <summary>
        /// Copied to the entity's Justification after the separate horizontal and vertical
        /// alignments have been set.
        /// </summary>
        public TextJustification TextJustification { get; set; }
        /// <summary>
        /// 文字平面
        /// </summary>
        public Plane Plane { get; set; }
        /// <summary>
        /// 文字是否换行?
        /// </summary>
        public bool TextIsWrapped { get; set; }
        #endregion

        #region Methods
        public TextEntity GetTextEntity()
        {
            // Nothing is cached, so later property changes need a fresh call.
            var textEntity = new TextEntity();
            textEntity.PlainText = PlainText;
            textEntity.Plane = Plane;
            textEntity.TextHeight = TextHeight;
            textEntity.DimensionScale = DimensionScale;
            textEntity.TextHorizontalAlignment = TextHorizontalAlignment;
            textEntity.TextVerticalAlignment = TextVerticalAlignment;
            textEntity.Justification= TextJustification;
            textEntity.TextIsWrapped = TextIsWrapped;
            textEntity.DrawTextFrame = DrawTextFrame;
            // Font holds only a name; the Rhino Font object is created from that name here.
            textEntity.Font = new Font(Font);
            return textEntity;
        }

        /// <summary>
        /// Plane is a struct, so calling Transform on the property would change only a returned
        /// copy. The clone is transformed and then assigned back.
        /// </summary>
        public void Transform(Transform transform)
        {
            var pl = Plane.Clone();
            pl.Transform(transform);
            Plane = pl;
        }
        #endregion
    }
}

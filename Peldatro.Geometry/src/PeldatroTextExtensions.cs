/*
 * Builds PeldatroText objects with drawing defaults and offsets a label's plane according to a
 * direction vector. In the sideways cases, CreatePeldatroTextWithAdjustPosition calls
 * CreatePeldatroText twice: once to measure the text width from its entity's bounding box, and
 * again on the shifted plane.
 */
using System;
using Rhino;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.Geometry;


namespace Peldatro.Geometry
{
    public static class PeldatroTextExtensions
    {
        /// <summary>
        /// 创建 PeldatroText
        /// </summary>
        /// <param name="text"></param>
        /// <param name="pln"></param>
        /// <param name="height">Text height before the dimension scale; 3.5 (the drawing standard) when left out.</param>
        /// <param name="scale">字体大小缩放比例</param>
        /// <param name="textHorizontalAlignment"></param>
        /// <param name="textJustification"></param>
        /// <param name="textFrame"></param>
        /// <param name="font"></param>
        /// <param name="textVerticalAlignment"></param>
        /// <returns></returns>
        public static PeldatroText CreatePeldatroText(this string text, Plane pln, double height = 3.5, double scale = 100, TextHorizontalAlignment textHorizontalAlignment = TextHorizontalAlignment.Center, TextJustification textJustification = TextJustification.Center, bool textFrame = false, string font= "微软雅黑", TextVerticalAlignment textVerticalAlignment = TextVerticalAlignment.Middle)
        {
           // Fields are set as given. Height and DimensionScale stay separate, with scale
           // defaulting to 100.
           return new PeldatroText() { 
                Plane = pln,
                PlainText = text,
                Font = font,
                TextJustification = textJustification,
                TextHorizontalAlignment = textHorizontalAlignment,
                TextVerticalAlignment = textVerticalAlignment,
                TextHeight = height,
                DimensionScale = scale,
                DrawTextFrame = textFrame,
            };
        }

        /// <summary>
        /// 通过矢量方向获取文字位置
        /// </summary>
        /// <param name="text"></param>
        /// <param name="pln"></param>
        /// <param name="v"></param>
        /// <param name="height"></param>
        /// <param name="scale"></param>
        /// <param name="textHorizontalAlignment"></param>
        /// <param name="textJustification"></param>
        /// <param name="textFrame"></param>
        /// <param name="font"></param>
        /// <param name="textVerticalAlignment"></param>
        /// <returns></returns>
        public static PeldatroText CreatePeldatroTextWithAdjustPosition(this string text, Plane pln,Vector3d v, double height, double spacing = 0,double scale = 100, TextHorizontalAlignment textHorizontalAlignment = TextHorizontalAlignment.Center, TextJustification textJustification = TextJustification.Center, bool textFrame = false, string font = "微软雅黑", TextVerticalAlignment textVerticalAlignment = TextVerticalAlignment.Middle)
        {
            // VectorAngle with the plane measures v from pln.XAxis within that plane. The result,
            // from 0 to 2π, picks one of four quarter sectors.
            var angle = Vector3d.VectorAngle(pln.XAxis, v, pln);
            //pln.XAxis两个方向
            if (angle <= Math.PI / 4 || angle >= Math.PI * 2 - Math.PI / 4)
            {
                // A first text is built only to measure its width in plane coordinates. Example:
                // spacing 2, measured width 0.1 and scale 100 move the plane 2 + 0.1 * 100 / 2 = 7
                // along -XAxis.
                var txt = CreatePeldatroText(text, pln, height, scale, textHorizontalAlignment, textJustification, textFrame, font, textVerticalAlignment);
                var pt = txt.GetTextEntity().GetBoundingBox(pln);
                var width = pt.Max.X - pt.Min.X;
                // Plane is a struct, so Translate changes only this local copy and leaves the
                // caller's plane untouched.
                pln.Translate(-pln.XAxis * (spacing + width * scale / 2));
                return CreatePeldatroText(text, pln, height, scale, textHorizontalAlignment, textJustification, textFrame, font, textVerticalAlignment);
            }
            else if (angle < Math.PI * 3 / 4 && angle > Math.PI / 4)
            {
                // For v roughly along +YAxis, only the spacing is applied, against the YAxis, with
                // no width term.
                pln.Translate(-pln.YAxis * spacing);
                return CreatePeldatroText(text, pln, height, scale, textHorizontalAlignment, textJustification, textFrame, font, textVerticalAlignment);
            }
            else if (angle > Math.PI * 3 / 4 && angle < Math.PI * 5 / 4)
            {
                var txt = CreatePeldatroText(text, pln, height, scale, textHorizontalAlignment, textJustification, textFrame, font, textVerticalAlignment);
                var pt = txt.GetTextEntity().GetBoundingBox(pln);
                var width = pt.Max.X - pt.Min.X;
                // This mirrors the first branch: for v roughly along -XAxis, the plane moves
                // toward +XAxis by the same spacing plus half the scaled width.
                pln.Translate(pln.XAxis * (spacing + width * scale / 2));
                return CreatePeldatroText(text, pln, height, scale, textHorizontalAlignment, textJustification, textFrame, font, textVerticalAlignment);
            }
            else
            {
                // Reached for angles between 5π/4 and 7π/4, and also for exactly 3π/4 or 5π/4,
                // which the strict bounds above exclude.
                pln.Translate(pln.YAxis * spacing);
                return CreatePeldatroText(text, pln, height, scale, textHorizontalAlignment, textJustification, textFrame, font, textVerticalAlignment);
            }

        }
    }



}

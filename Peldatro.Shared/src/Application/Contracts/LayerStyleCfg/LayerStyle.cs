/*
 * Describes one layer's style as plain strings and enums and turns it into a SegmentStyle holding
 * a Rhino Layer. ToSegmentStyle reads LayerPriority, LineType and the flag bits of ViewPortType.
 * It then parses LayerColor and PlotLineColor through GetColorFromString, which routes each string
 * to one of three private parsers by its format. Colour strings are checked only during that
 * conversion, so a malformed one surfaces as an exception there and not when it is assigned.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using static Peldatro.Geometry.SegmentTable;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace Peldatro.Shared.Application.Contracts.LayerStyleCfg
{
    [Serializable]
    public class LayerStyle : ICloneable
    {
        public string LayerName { get; set; }
        public string LayerColor { get; set; }
        public int LayerPriority { get; set; } = 0;
        public LineType LineType { get; set; } = LineType.Continuous;
        public string PlotLineColor { get; set; }
        public double PlotWeight { get; set; }
        public PlotStyleType PlotStyleType { get; set; }
        public ViewPortType ViewPortType { get; set; } = ViewPortType.None;
        public string Key { get; set; }

        public List<ViewPortType> ViewPortTypeValues
        {
            get
            {
                var values = new List<ViewPortType>();
                // Walks bits 29 down to 0 and adds each set bit as its own ViewPortType, highest
                // first; for example, a value of 5 yields 4 and then 1.
                for (int flag = 1 << 29; flag > 0; flag >>= 1)
                {
                    if (((int)ViewPortType & flag) > 0)
                    {
                        values.Add((ViewPortType)flag);
                    }
                }
                return values;
            }
        }

        public object Clone()
        {
            // Shallow copy: every property value is copied into a new LayerStyle.
            return MemberwiseClone();
        }

        private Color GetColorFromArgbString(string color)
        {
            // Keeps the text between the brackets, so "rgba(255,0,0,128)" becomes "255,0,0,128".
            // The fourth number is then alpha, giving A=128, R=255, G=0, B=0, and each part must
            // parse as an integer.
            var colorString = Regex.Replace(color, @"(.*\()(.*)(\).*)", "$2");
            var argbArr = colorString.Split(new[] { "," }, StringSplitOptions.None);
            return Color.FromArgb(int.Parse(argbArr[3]), int.Parse(argbArr[0]), int.Parse(argbArr[1]), int.Parse(argbArr[2]));
        }

        private Color GetColorFromAlphaHexString(string hex)
        {
            hex = hex.Replace("#", string.Empty);
            // Expects RRGGBBAA with alpha last, so "#FF000080" gives R=255, G=0, B=0, A=128.
            var r = (byte)Convert.ToUInt32(hex.Substring(0, 2), 16);
            var g = (byte)Convert.ToUInt32(hex.Substring(2, 2), 16);
            var b = (byte)Convert.ToUInt32(hex.Substring(4, 2), 16);
            var a = (byte)Convert.ToUInt32(hex.Substring(6, 2), 16);
            return Color.FromArgb(a, r, g, b);
        }

        private Color GetColorFromHexString(string hex)
        {
            hex = hex.Replace("#", string.Empty);
            int r = int.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            int g = int.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            int b = int.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            // The three-argument FromArgb yields a fully opaque colour.
            return Color.FromArgb(r, g, b);
        }

        private Color GetColorFromString(string colorString)
        {
            // The prefix test is case-sensitive, and a null string throws here, so LayerColor and
            // PlotLineColor must be set before conversion.
            if (colorString.StartsWith("rgba"))
            {
                return GetColorFromArgbString(colorString);
            }

            // Length is measured without the '#', so "#RRGGBB" and "RRGGBB" both take the
            // six-digit path. Short forms such as "#FFF" reach the throw below.
            var colorHexString = colorString.Replace("#", string.Empty);
            if (colorHexString.Length == 6)
            {
                return GetColorFromHexString(colorString);
            }
            if (colorHexString.Length == 8)
            {
                return GetColorFromAlphaHexString(colorString);
            }

            throw new ArgumentException("颜色字符串不支持");
        }

        public SegmentStyle ToSegmentStyle()
        {
            // ViewPortTypeNames follows the highest-bit-first order of ViewPortTypeValues.
            var segmentStyle = new SegmentStyle
            {
                DisplayOrder = LayerPriority,
                LineTypeName = LineType.ToString(),
                ViewPortTypeNames = ViewPortTypeValues.Select(x => x.ToName()).ToArray()
            };

            //创建 Rhino Layer
            segmentStyle.Layer = new Layer
            {
                Name = LayerName,
                Color = GetColorFromString(LayerColor),

                //打印线样式颜色
                PlotColor = GetColorFromString(PlotLineColor),

                //打印粗细
                PlotWeight = PlotWeight,
            };

            return segmentStyle;
        }
    }
}

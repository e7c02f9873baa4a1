/*
 * Property-window input for a sheet. Paper size, scale and orientation are edited as text and
 * turned into typed values on each read: Size looks the name up in PaperSize's list, and Scale
 * parses a "1:N" string. IsLandscape treats any value other than the portrait label "纵向",
 * including null, as landscape. GetPaperSizes supplies the paper size choices and is bound by
 * method name through GetOptionsName.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Documentation.Application.Contracts.Properties;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;
using System;
using System.Linq;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class SheetInputDTO : IInputDto, IShapeInput, IPropertyWindow
    {
        /// <summary>
        /// 图纸Id
        /// </summary>
        public long Id { get; set; }
        public PeldatroObjectType ObjectType => PeldatroObjectType.Sheet;
        public bool IsAdd => true;
        /// <summary>
        /// Ids above 999 keep only their last four digits, so 20481 gives "0481".
        /// </summary>
        public string ShortId
        {
            get
            {
                var str = Id.ToString();
                if (Id > 999)
                    return str.Substring(str.Length - 4);
                else
                    return str;
            }
        }
        public string DisplayName => "图纸";
        public bool IsDisplayCopy => false;
        public bool IsDisplayCopyToFloor => false;
        public bool IsDisplayMirror => true;
        public bool IsDrawn { get; set; }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [FieldAttribute(Label = "名称", AllowInput = true, SortNo = 2)]
        public string Name { get; set; }
        /// <summary>
        /// 所属图纸子集
        /// </summary>
        [FieldAttribute(Label = "所属图纸子集", AllowInput = false, ReadOnly = true, SortNo = 3)]
        public string SheetSubSetName { get; set; }
        public Plane Plane { get; set; }
        /// <summary>
        /// 纸张大小Name
        /// </summary>
        [FieldAttribute(Label = "纸张规格", AllowInput = true, ReadOnly = false, GetOptionsName = nameof(GetPaperSizes), SortNo = 4, PropertyWindowGroup = PropertyWindowGroup.Other)]
        public string PaperSizeName { get; set; }
        /// <summary>
        /// 获取纸张大小
        /// </summary>
        public string[] GetPaperSizes() => PaperSize.PaperSizeGetList().Select(m => m.Name).ToArray();
        /// <summary>
        /// 纸张大小
        /// </summary>
        public PaperSize Size
        {
            // Matches PaperSizeName against PaperSizeGetList by Name and returns the first match;
            // a null or unknown name falls back to A1.
            get
            {
                PaperSize paperSize = PaperSize.A1;
                // PaperSizeGetList is called on every read of Size.
                var tempPaperSize = PaperSize.PaperSizeGetList().FirstOrDefault(m => m.Name == PaperSizeName);
                if (tempPaperSize != null) paperSize = tempPaperSize;
                return paperSize;
            }
        }
        /// <summary>
        /// 比例名称
        /// </summary>
        [FieldAttribute(Label = "比例", AllowInput = true, ReadOnly = false, Options = new object[] { "1:5", "1:10", "1:20", "1:50", "1:100", "1:150", "1:200", "1:300", "1:500", "1:1000" }, SortNo = 5, PropertyWindowGroup = PropertyWindowGroup.Other)]
        public string StringScale { get; set; }
        /// <summary>
        /// 比例值
        /// </summary>
        public int Scale
        {
            // Takes the digits after "1:". "1:50" gives 50, while an empty value, "1:", "1:1.5" or
            // "2:50" gives 0.
            get
            {
                var scale = 0;
                if (!string.IsNullOrWhiteSpace(StringScale) && StringScale.Length > 2 && StringScale.StartsWith("1:") && int.TryParse(StringScale.Substring(2), out var compareScale))
                {
                    scale = compareScale;
                }
                return scale;
            }
        }
        /// <summary>
        /// 横向/纵向
        /// </summary>
        [FieldAttribute(Label = "横向/纵向", AllowInput = true, ReadOnly = false, Options = new object[] { "横向", "纵向" }, SortNo = 6, PropertyWindowGroup = PropertyWindowGroup.Other)]
        public string LandscapeName { get; set; }
        /// <summary>
        /// 是否是横向布置
        /// </summary>
        public bool IsLandscape => LandscapeName != "纵向";
        public long SheetSubSetId { get; set; }
        public Plane TitleBlockPlane { get; set; }
        public TitleBlockDTO TitleBlock { get; set; }
        public Rectangle3d OuterBorder { get; set; }
        public Rectangle3d InnerBorder { get; set; }
        public PolylineCurve LayoutArea { get; set; }
        public Discipline Discipline { get; set; }
        public bool IsSurface => false;
        public byte[] Icon => Resources.doc_icon;
    }
}

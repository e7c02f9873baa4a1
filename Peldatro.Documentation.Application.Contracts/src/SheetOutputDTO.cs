/*
 * Output shape for a sheet that cannot be dragged and can rebuild a SheetInputDTO for the property
 * window.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class SheetOutputDTO : ShapeOutputBaseDto
    {
        public override bool CanDrag => false;
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 所属图纸子集
        /// </summary>
        public string SheetSubSetName { get; set; }
        public Plane Plane { get; set; }
        public PaperSize Size { get; set; }
        public int Scale { get; set; }
        public bool IsLandscape { get; set; }
        public long SheetSubSetId { get; set; }
        public Plane TitleBlockPlane { get; set; }
        public TitleBlockDTO TitleBlock { get; set; }
        public Rectangle3d OuterBorder { get; set; }
        public Rectangle3d InnerBorder { get; set; }
        public PolylineCurve LayoutArea { get; set; }
        /// <summary>
        /// Converts typed values back to the text the input parses. IsLandscape becomes the
        /// landscape or portrait label, Size becomes its Name for the paper list lookup, and Scale
        /// 200 becomes "1:200". A Scale of 0 gives "1:0", which parses back to 0. SerialNumber,
        /// Plane and the title block fields are not passed on.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            var sheetInput = new SheetInputDTO
            {
                Id = Id,
                Discipline = Discipline,
                InnerBorder = InnerBorder,
                LandscapeName = IsLandscape ? "横向" : "纵向",
                LayoutArea = LayoutArea,
                Name = Name,
                OuterBorder = OuterBorder,
                PaperSizeName = Size.Name,
                StringScale = $"1:{Scale}",
                SheetSubSetName = SheetSubSetName,
                SheetSubSetId = SheetSubSetId
            };

            return sheetInput;
        }
    }
}

/*
 * Holds a sheet's paper, scale, orientation, borders, title block, layout area and drawings, and
 * builds a SheetOutputDTO for display.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class SheetDTO
    {
        public string SheetSubSetName { get; set; }
        public long Id { get; set; }
        /// <summary>
        /// Appends OrderNo, padded to at least two digits, to the subset name: subset "A" with
        /// OrderNo 3 gives "A03", and with 123 gives "A123".
        /// </summary>
        public string SerialNumber => $"{SheetSubSetName}{OrderNo:D2}";
        public string Name { get; set; }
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
        /// centerLine
        /// </summary>
        public List<Segment> Segments { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public long OrderNo { get; set; }
        public Discipline Discipline { get; set; }
        /// <summary>
        /// Ids of the drawings placed on this sheet.
        /// </summary>
        public List<long> DrawingIds { get; set; }

        /// <summary>
        /// 获取SheetDTO
        /// </summary>
        public SheetOutputDTO GetOutputDTO()
        {
            // Copies identity, borders, layout area, paper, scale, orientation, subset and
            // segments into a new output. SerialNumber, Plane, TitleBlock, TitleBlockPlane,
            // OrderNo, Discipline and DrawingIds are not copied.
            var outDTO = new SheetOutputDTO
            {
                Id = Id,
                InnerBorder = InnerBorder,
                IsLandscape = IsLandscape,
                LayoutArea = LayoutArea,
                Name = Name,
                OuterBorder = OuterBorder,
                Size = Size,
                Scale = Scale,
                SheetSubSetName = SheetSubSetName,
                SheetSubSetId = SheetSubSetId,
                Segments = Segments
            };

            return outDTO;
        }
    }
}

/*
 * Holds one element of a block template, tied to the template by BlockTemplateId, with its key,
 * type, colour and font size.
 */
using Peldatro.Abstract.Enum;
using Rhino.Geometry;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class TemplateElementDTO
    {
        /// <summary>
        /// 图框模板Id
        /// </summary>
        public long BlockTemplateId { get; set; }
        /// <summary>
        /// A Rhino.Geometry plane carries both the element's origin and its orientation.
        /// </summary>
        public Plane Plane { get; set; }
        public string Key { get; set; }
        public TemplateElementType ElementType { get; set; }
        /// <summary>
        /// ACI编号或ARGB或Rgb颜色值
        /// </summary>
        public int Color { get; set; }
        public int FontSize { get; set; }
    }
}

/*
 * Describes one cell of a block template row: frame position and size, a content key and type, the
 * content's offset, and its font size.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class BlockTemplateCellDTO
    {
        /// <summary>
        /// Id of the BlockTemplateRowDTO whose Cells list holds this cell.
        /// </summary>
        public long BlockTemplateRowId { get; set; }
        /// <summary>
        /// 边框到模板结束横坐标的距离
        /// </summary>
        public int Top { get; set; }
        /// <summary>
        /// 边框到模板右侧的距离
        /// </summary>
        public int Left { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public string Key { get; set; }
        public TemplateElementType ContentType { get; set; }
        public int ContentTop { get; set; }
        public int ContentLeft { get; set; }
        /// <summary>
        /// 图块字体的大小
        /// </summary>
        public int FontSize { get; set; }
    }
}

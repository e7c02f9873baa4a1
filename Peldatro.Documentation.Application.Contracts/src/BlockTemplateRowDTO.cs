/*
 * Describes one row of a block template: its owning template, its height and the cells laid out
 * across it.
 */
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class BlockTemplateRowDTO
    {
        public long Id { get; set; }
        public long BlockTemplateId { get; set; }
        /// <summary>
        /// 当前行的高度
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// 当前行对应的模块列的信息
        /// </summary>
        public List<BlockTemplateCellDTO> Cells { get; set; }
    }
}

/*
 * Request to move several drawings within one sheet to new positions.
 */
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class MoveDrawingsReqDTO
    {
        /// <summary>
        /// 图纸Id
        /// </summary>
        public long SheetId { get; set; }
        public List<DrawingMoveDTO> DrawingMoves { get; set; }
    }
}

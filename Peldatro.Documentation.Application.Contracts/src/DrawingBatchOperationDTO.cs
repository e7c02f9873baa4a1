using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    /// <summary>
    /// 视图批量操作
    /// </summary>
    public class DrawingBatchOperationDTO
    {
        /// <summary>
        /// 子集Id
        /// </summary>
        public long SheetSubSetId { get; set; }
        /// <summary>
        /// 新增或编辑
        /// </summary>
        public List<DrawingOperationDTO> AddsOrUpdates { get; set; }
        /// <summary>
        /// 要删除的Id
        /// </summary>
        public List<long> DeleteIds { get; set; }
    }
}

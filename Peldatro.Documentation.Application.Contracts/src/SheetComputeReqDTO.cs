using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    /// <summary>
    /// Scope for a sheet compute request, given as a set, a subset, and sheet and drawing ids.
    /// </summary>
    public class SheetComputeReqDTO
    {
        /// <summary>
        /// 图纸集Id
        /// </summary>
        public long SheetSetId { get; set; }
        /// <summary>
        /// 图纸子集Id
        /// </summary>
        public long SheetSubSetId { get; set; }
        /// <summary>
        /// 图纸Id
        /// </summary>
        public List<long> SheetIds { get; set; }
        /// <summary>
        /// 视图Id
        /// </summary>
        public List<long> DrawingIds { get; set; }
    }
}

/*
 * Batch save request for a project's material library.
 */
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 材料库保存DTO
    /// </summary>
    public class MaterialBatchSaveDto
    {
        /// <summary>
        /// 工程Id
        /// </summary>
        public long ProjectId { get; set; }

        /// <summary>
        /// Ids of the materials saved into that project's library.
        /// </summary>
        public List<long> MaterialIds { get; set; }
    }
}

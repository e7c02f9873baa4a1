using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 材料库面材批量删除
    /// </summary>
    public class MaterialBatchDeleteDto
    {
        /// <summary>
        /// 工程Id
        /// </summary>
        public long ProjectId { get; set; }

        /// <summary>
        /// 材料Id集合
        /// </summary>
        public List<long> Ids { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑工料汇总值
    /// </summary>
    public class BuildingSummaryDTO
    {
        /// <summary>
        /// 主键
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 建筑物Id
        /// </summary>
        public long BuildingId { get; set; }

        /// <summary>
        /// 工料集合
        /// </summary>
        public List<BuildingDatumDTO> Data { get; set; }

        /// <summary>
        /// 创建时间 
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 修改时间 
        /// </summary>
        public DateTime? ModifyTime { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑分类工料汇总模板
    /// </summary>
    public class BuildingSummaryTemplateDTO
    {
        /// <summary>
        /// 主键
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 建筑分类Id
        /// </summary>
        public long BuildingCategoryId { get; set; }

        /// <summary>
        /// 建筑类型Id
        /// </summary>
        public long BuildingTypeId { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 工料子项集合
        /// </summary>
        public List<BuildingSummaryTemplateItemDTO> Items { get; set; }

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

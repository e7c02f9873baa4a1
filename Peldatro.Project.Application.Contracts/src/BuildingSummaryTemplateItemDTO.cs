using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑分类工料汇总模板项
    /// </summary>
    public class BuildingSummaryTemplateItemCreateDto
    {
        /// <summary>
        /// 主键 
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 父项Id 
        /// </summary>
        public long ParentId { get; set; }

        /// <summary>
        /// 父项名称 
        /// </summary>
        public string ParentName { get; set; }

        /// <summary>
        /// 所属模板 
        /// </summary>
        public long TemplateId { get; set; }

        /// <summary>
        /// 工程量名称 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 公式 
        /// </summary>
        public string ValueSource { get; set; }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly { get; set; } = false;

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// 显示顺序
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string Hint { get; set; }
    }

    /// <summary>
    /// 建筑分类工料汇总模板项
    /// </summary>
    public class BuildingSummaryTemplateItemDTO
    {
        /// <summary>
        /// 主键 
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 所属模板 
        /// </summary>
        public long TemplateId { get; set; }

        /// <summary>
        /// 工程量名称 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 公式 
        /// </summary>
        public string ValueSource { get; set; }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly { get; set; } = false;

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// 显示顺序
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string Hint { get; set; }

        /// <summary>
        /// 分部工料
        /// </summary>
        public List<BuildingSummaryTemplateItemDTO> Children { get; set; }
    }
}

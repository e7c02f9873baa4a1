using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑类型定义详细DTO
    /// </summary>
    public class BuildingCategoryDto : OutputBaseAuditDto
    {
        /// <summary>
        /// 建筑类型名称
        /// </summary>
        public string Name { get; set; }
    }
}

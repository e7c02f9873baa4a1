using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑类型分页查询DTO
    /// </summary>
    public class BuildingCategorySearchPagedDto : SearchPagedDto
    {
        /// <summary>
        /// 建筑类型名称
        /// </summary>
        public string BuildingCategoryName { get; set; }
    }
}

using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑物类型分页查询DTO
    /// </summary>
    public class BuildingTypeSearchPagedDto:SearchPagedDto
    {
        /// <summary>
        /// 建筑类型名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 建筑类型分类Id
        /// </summary>
        public long? BuildingCategoryId { get; set; }
    }
}

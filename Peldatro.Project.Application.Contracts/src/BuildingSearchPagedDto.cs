/*
 * Paged building search passed to GetPagedAsync, adding project and building-name filters to the
 * shared paging fields.
 */
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑分页查询DTO
    /// </summary>
    public class BuildingSearchPagedDto : SearchPagedDto
    {
        /// <summary>
        /// Project whose buildings are searched.
        /// </summary>
        public long ProjectId { get; set; }
        /// <summary>
        /// 建筑名称
        /// </summary>
        public string BuildingName { get; set; }
    }
}

using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 功能房间分页查询DTO
    /// </summary>
    public class RoomCategorySearchPagedDto : SearchPagedDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 建筑分类Id
        /// </summary>
        public long BuildingCategoryId { get; set; }

        /// <summary>
        /// 建筑类型Id
        /// </summary>
        public long BuildingTypeId { get; set; }
    }
}

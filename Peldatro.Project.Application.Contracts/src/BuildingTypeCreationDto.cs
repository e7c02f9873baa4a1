using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑物类型创建DTO
    /// </summary>
    public class BuildingTypeCreationDto:IInputDto
    {
        /// <summary>
        /// 建筑类型名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 是否系统级类型
        /// </summary>
        public bool IsSystem { get; set; } = false;

        /// <summary>
        /// 建筑类型分类Id
        /// </summary>
        public long? BuildingCategoryId { get; set; }
    }
}

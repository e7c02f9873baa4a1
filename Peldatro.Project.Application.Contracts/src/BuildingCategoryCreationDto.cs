using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑类型创建DTO
    /// </summary>
    public class BuildingCategoryCreationDto : IInputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否系统级类型
        /// </summary>
        public bool IsSystem { get; set; } = false;

    }
}

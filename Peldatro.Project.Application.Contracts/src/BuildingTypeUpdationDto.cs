using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑物类型修改DTO
    /// </summary>
    public class BuildingTypeUpdationDto : BuildingTypeCreationDto
    {
    }
}

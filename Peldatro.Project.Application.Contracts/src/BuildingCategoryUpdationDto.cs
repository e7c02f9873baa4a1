namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑类型修改DTO
    /// </summary>
    public class BuildingCategoryUpdationDto : BuildingCategoryCreationDto
    {

    }
}

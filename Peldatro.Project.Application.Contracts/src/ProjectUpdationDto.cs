namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 工程修改DTO
    /// </summary>
    public class ProjectUpdationDto : ProjectCreationDto
    {
    }
}

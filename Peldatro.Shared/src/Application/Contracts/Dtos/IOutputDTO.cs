/*
 * Output contract adding a settable long Id to IDto.
 */
namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public interface IOutputDto : IDto
    {
        long Id { get; set; }
    }
}

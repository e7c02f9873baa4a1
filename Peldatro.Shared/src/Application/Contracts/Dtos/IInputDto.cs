namespace Peldatro.Shared.Application.Contracts.Dtos;

/// <summary>
/// Marker of the DTOs that a client sends in (creation and input DTOs).
/// </summary>
public interface IInputDto : IDto
{
}

namespace Peldatro.Shared.Application.Contracts.Dtos;

/// <summary>
/// Marker of every data transfer object.
/// </summary>
public interface IDto
{
}

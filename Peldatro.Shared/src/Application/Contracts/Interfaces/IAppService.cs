namespace Peldatro.Shared.Application.Contracts.Interfaces;

/// <summary>
/// Marker of the application service contracts.
/// </summary>
public interface IAppService
{
}

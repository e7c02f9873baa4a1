/*
 * Window output that adds nothing to the shared opening output base.
 */
namespace Peldatro.Solid.Application.Contracts.Dtos
{
    public class SolidWindowOutputDTO : SolidOpeningBaseOutputDTO
    {
    }
}

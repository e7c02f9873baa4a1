/*
 * Horizontal camera output that turns itself back into a HorizontalCameraInputDTO through MapTo.
 */
using Peldatro.Abstract;
using Peldatro.Common;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class HorizontalCameraOutputDTO : DrawingCameraOutputDTO
    {
        public override IShapeInput GetShapeInput() => this.MapTo<HorizontalCameraOutputDTO, HorizontalCameraInputDTO>();
    }
}

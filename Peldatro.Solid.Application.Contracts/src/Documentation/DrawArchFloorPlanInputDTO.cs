/*
 * Request for drawing one typical floor's plan within a camera boundary rectangle at a given
 * scale.
 */
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.Documentation
{
    public class DrawArchFloorPlanInputDTO
    {
        public long TypicalFloorId { get; set; }
        public Rectangle3d CameraBoundary { get; set; }
        public int Scale { get; set; }
    }
}

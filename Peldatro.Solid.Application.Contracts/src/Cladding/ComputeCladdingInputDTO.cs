/*
 * Request passed to ComputeOuterCladdingAsync: a project Id and the floor-room inputs to build
 * cladding from.
 */
using Peldatro.Solid.Application.Contracts.Dtos.Room;

namespace Peldatro.Solid.Application.Contracts.Dtos.Cladding
{
    public class ComputeCladdingInputDTO
    {
        public long ProjectId { get; set; }
        public SolidFloorRoomInputDTO[] SolidFloorRoomInputs { get; set; }
    }
}

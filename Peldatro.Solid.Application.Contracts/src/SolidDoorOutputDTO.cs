/*
 * Door output that adds flags for suite doors and interior doors.
 */
namespace Peldatro.Solid.Application.Contracts.Dtos
{
    public class SolidDoorOutputDTO : SolidOpeningBaseOutputDTO
    {
        public bool IsSuiteDoor { get; set; }
        public bool InteriorDoor { get; set; }
    }
}

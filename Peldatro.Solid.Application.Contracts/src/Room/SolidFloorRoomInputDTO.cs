/*
 * Floor-room input that adds the room's boundary curves to the shared room fields.
 */
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Solid.Application.Contracts.Dtos.Room
{
    public class SolidFloorRoomInputDTO : SolidRoomBaseInputDTO
    {
        public List<Curve> Boundaries { get; set; }
    }
}

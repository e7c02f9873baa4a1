/*
 * Non-bearing wall input that adds the Ids of related rooms to the shared solid input.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Solid.Application.Contracts.Dtos.Wall
{

    public class SolidNonBearingWallBaseInputDTO : SolidBaseInputDto
    {
        public List<long> RelativeRoomIds { get; set; }
    }
}

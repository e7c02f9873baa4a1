/*
 * Corner window input placed across two walls, given by the first and second wall Ids.
 */
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.WallOpening
{
    public class SolidCornerWindowInputDTO : SolidOpeningBaseInputDTO
    {
        /// <summary>
        /// 所摆放墙Id
        /// </summary>
        public long FirstWallId { get; set; }
        /// <summary>
        /// 所摆放墙Id
        /// </summary>
        public long SecondWallId { get; set; }
    }
}

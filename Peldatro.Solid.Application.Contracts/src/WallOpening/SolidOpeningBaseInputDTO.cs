/*
 * Shared input base for wall openings, adding a placement plane and the frame Id to the solid
 * input fields.
 */
using Peldatro.Abstract.Enum;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.WallOpening
{
    public abstract class SolidOpeningBaseInputDTO : SolidBaseInputDto
    {
        /// <summary>
        /// 门窗平面
        /// </summary>
        public Plane Plane { get; set; }
        /// <summary>
        /// 门窗框Id
        /// </summary>
        public long OpeningFrameId { get; set; }
    }

}

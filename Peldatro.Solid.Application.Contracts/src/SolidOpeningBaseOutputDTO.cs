/*
 * Base output for door and window openings. It places each opening by a plane and links it to its
 * frame, its physical and typical floors and the physical floor name.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos
{
    public abstract class SolidOpeningBaseOutputDTO : ShapeOutputBaseDto, ISolid
    {
        /// <summary>
        /// 物理层Id
        /// </summary>
        public long PhysicalFloorId { get; set; }
        /// <summary>
        /// 物理层名称
        /// </summary>
        public string PhysicalFloorName { get; set; }
        /// <summary>
        /// 类似楼层Id
        /// </summary>
        public long TypicalFloorId { get; set; }
        /// <summary>
        /// 门窗Id
        /// </summary>
        public long SolidOpeningFrameId { get; set; }
        /// <summary>
        /// 门窗平面
        /// </summary>
        public Plane Plane { get; set; }

        /// <summary>
        /// Returns null, so no opening built on this base offers shape input unless it overrides
        /// this method.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

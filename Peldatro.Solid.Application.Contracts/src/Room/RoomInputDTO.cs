using Peldatro.Geometry;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.Room
{
    /// <summary>
    /// Holds room identity and function only, with no geometry, unlike the solid room inputs.
    /// </summary>
    public class RoomInputDTO
    {
        /// <summary>
        /// 房间Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 房间功能类型Id
        /// </summary>
        public long RoomTypeId { get; set; }
        /// <summary>
        /// 房间型号Id
        /// </summary>
        public long RoomMeasuresTableId { get; set; }
        /// <summary>
        /// 房间功能名称
        /// </summary>
        public string RoomTypeName { get; set; }
    }
}

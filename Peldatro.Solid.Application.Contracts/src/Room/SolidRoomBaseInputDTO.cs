using Rhino.Geometry;
using System.Collections.Generic;
using Peldatro.Abstract.Enum;

namespace Peldatro.Solid.Application.Contracts.Dtos.Room
{
    /// <summary>
    /// Abstract base for room and floor-finish inputs. WallIds and ParapetIds are used to work out
    /// the ceiling and floor, and both are null unless set.
    /// </summary>
    public abstract class SolidRoomBaseInputDTO : SolidBaseInputDto
    {
        /// <summary>
        /// 用来计算房间吊顶和地面的墙体Id集合
        /// </summary>
        public List<long> WallIds { get; set; }
        /// <summary>
        /// 用来计算房间吊顶和地面的女儿墙Id集合
        /// </summary>
        public List<long> ParapetIds { get; set; }
        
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

using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑面积测算表基础模型
    /// </summary>
    public class BuildingMeasuresTableBaseDto
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 建筑Id
        /// </summary>
        public long BuildingId { get; set; }

        /// <summary>
        /// 建筑类型Id
        /// </summary>
        public long BuildingTypeId { get; set; }

        /// <summary>
        /// 房间面积测算表Id
        /// </summary>
        public long RoomMeasuresTableId { get; set; }
    }
}

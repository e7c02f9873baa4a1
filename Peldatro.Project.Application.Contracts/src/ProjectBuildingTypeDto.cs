using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 工程建筑类型DTO
    /// </summary>
    public class ProjectBuildingTypeDto
    {
        /// <summary>
        /// 建筑类型Id
        /// </summary>
        public long BuildingTypeId { get; set; }

        /// <summary>
        /// 建筑类型名称
        /// </summary>
        public string BuildingTypeName { get; set; }

        /// <summary>
        /// 房间面积测算表
        /// </summary>
        public List<RoomMeasuresTableBaseDto> RoomMeasuresTables { get; set; }
    }
}

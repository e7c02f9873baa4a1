using Peldatro.Shared.Application.Contracts.Dtos;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑创建DTO
    /// </summary>
    public class BuildingCreationDto : IInputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 工程ID
        /// </summary>
        public long ProjectId { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Tips { get; set; }

        /// <summary>
        /// 层数(暂为地面以上之数量)
        /// </summary>
        public int FloorsNum { get; set; }

        /// <summary>
        /// 建筑面积测算表
        /// </summary>
        public List<BuildingMeasuresTableBaseDto> BuildingMeasuresTables { get; set; }
    }
}

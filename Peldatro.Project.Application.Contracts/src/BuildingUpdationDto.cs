using Peldatro.Shared.Application.Contracts.Dtos;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// Update input for a building. Unlike creation it has no ProjectId, so a building cannot be
    /// moved to another project through it, and it adds HasRoof.
    /// </summary>
    public class BuildingUpdationDto
    {
        /// <summary>
        /// Id
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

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
        /// 是否有屋顶
        /// </summary>
        public bool HasRoof { get; set; }

        /// <summary>
        /// 建筑面积测算表
        /// </summary>
        public List<BuildingMeasuresTableBaseDto> BuildingMeasuresTables { get; set; }
    }
}

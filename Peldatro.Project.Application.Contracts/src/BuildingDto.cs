using Peldatro.Shared.Application.Contracts.Dtos;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑DTO
    /// </summary>
    public class BuildingDto : OutputBaseAuditDto
    {
        /// <summary>
        /// 建筑名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 归属工程Id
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
        /// 建筑面积测算表类型
        /// </summary>
        public List<BuildingMeasuresTableDto> BuildingTypes { get; set; }

        /// <summary>
        /// Project roles attached to this building for the caller. The list may be null when the
        /// query that builds the DTO does not fill it.
        /// </summary>
        public List<ProjectRoleDto> ProjectRoles { get; set; }

    }
}

/*
 * Extends the base building-to-measures-table link with display names for the category, building
 * type and room measures table; BuildingDto.BuildingTypes and BuildingMeasuresTableGetList both
 * use it.
 */
using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑测算表
    /// </summary>
    public class BuildingMeasuresTableDto : BuildingMeasuresTableBaseDto
    {
        /// <summary>
        /// Building category Id, which the base link does not carry.
        /// </summary>
        public long BuildingCategoryId { get; set; }

        /// <summary>
        /// Name of the category given by BuildingCategoryId.
        /// </summary>
        public  string BuildingCategoryName { get;  set; }

        /// <summary>
        /// 建筑类型名称
        /// </summary>
        public  string BuildingTypeName { get;  set; }

        /// <summary>
        /// 房间面积测算表名称
        /// </summary>
        public  string RoomMeasuresTableName { get;  set; }
    }
}

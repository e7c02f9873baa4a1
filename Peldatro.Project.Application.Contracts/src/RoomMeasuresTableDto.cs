/*
 * Full room measures table that extends the Id-and-name base with its building category, building
 * type, project and room types.
 */
using Peldatro.Shared.Application.Contracts.Dtos;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    ///     测算表房间面积DTO
    /// </summary>
    public class RoomMeasuresTableDto : RoomMeasuresTableBaseDto
    {

        /// <summary>
        /// 建筑分类Id
        /// </summary>
        public long BuildingCategoryId { get; set; }

        /// <summary>
        /// Name of the category given by BuildingCategoryId.
        /// </summary>
        public string BuildingCategoryName { get; set; }

        /// <summary>
        /// 建筑类型Id
        /// </summary>
        public long BuildingTypeId { get; set; }

        /// <summary>
        /// Name of the type given by BuildingTypeId.
        /// </summary>
        public string BuildingTypeName { get; set; }

        /// <summary>
        /// 工程Id
        /// </summary>
        public long ProjectId { get; set; }

        /// <summary>
        /// Room types in this table, each with its area coefficient, materials and live load.
        /// </summary>
        public List<RoomTypeDto> RoomTypes { get; set; }
    }
}

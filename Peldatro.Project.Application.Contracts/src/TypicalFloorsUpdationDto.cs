using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Abstract.Enum;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos
{
    /// <summary>
    /// 建筑层修改DTO
    /// </summary>
    public class TypicalFloorsUpdationDto
    {
        /// <summary>
        /// 建筑Id
        /// </summary>
        public long BuildingId { get; set; }

        /// <summary>
        /// 层数
        /// </summary>
        public int FloorsNum { get; set; }

        /// <summary>
        /// 典型层修改DTO
        /// </summary>
        public List<TypicalFloorUpdationDto> TypicalFloors { get; set; }
    }
}

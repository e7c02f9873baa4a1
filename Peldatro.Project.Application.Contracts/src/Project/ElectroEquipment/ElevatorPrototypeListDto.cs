/*
 * Groups a project's elevator prototypes under that project's Id.
 */
using Peldatro.Shared.Application.Contracts.Dtos;
using System.Collections.Generic;

namespace Peldatro.Project.Application.Contracts.Dtos.Project.ElectroEquipment
{
    /// <summary>
    /// 电梯原型列表DTO
    /// </summary>
    public class ElevatorPrototypeListDto
    {
        /// <summary>
        /// 工程Id
        /// </summary>
        public long ProjectId { get; set; }

        /// <summary>
        /// Prototypes belonging to ProjectId, each with its own car, shaft, door, speed and height
        /// values.
        /// </summary>
        public List<ElevatorPrototypeDto> Data { get; set; }
    }
}

using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos.Project.ElectroEquipment
{
    /// <summary>
    /// 电梯分页查询DTO
    /// </summary>
    public class ElevatorPrototypeSearchDTO : SearchPagedDto
    {
        /// <summary>
        /// 工程
        /// </summary>
        public long ProjectId { get; set; }
        /// <summary>
        /// 所属楼栋
        /// </summary>
        public long BuildingId { get; set; }
    }
}

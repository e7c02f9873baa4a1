using Peldatro.Shared.Application.Contracts.Dtos;

namespace Peldatro.Project.Application.Contracts.Dtos.Project.ElectroEquipment
{
    /// <summary>
    /// 电梯分页查询DTO
    /// </summary>
    public class ElevatorInstanceSearchDto : SearchPagedDto
    {
        /// <summary>
        /// 电梯构造搜索条件
        /// </summary>
        public long BuildingId { get; set; }

        /// <summary>
        /// 电梯原型搜索条件
        /// </summary>
        public long BelongPrototypeId { get; set; }

        /// <summary>
        /// 是否分页查询
        /// </summary>
        public bool IsPageSearch { get; set; } = true;

        /// <summary>
        /// 是否详细搜索
        /// </summary>
        public bool IsDetail { get; set; } = false;
    }
}

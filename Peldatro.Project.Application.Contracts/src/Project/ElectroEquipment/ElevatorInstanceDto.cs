namespace Peldatro.Project.Application.Contracts.Dtos.Project.ElectroEquipment
{
    /// <summary>
    /// 电梯构造DTO
    /// </summary>
    public class ElevatorInstanceDto
    {
        /// <summary>
        /// 主键
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 电梯构件 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 所属楼栋Id 
        /// </summary>
        public long BuildingId { get; set; }

        /// <summary>
        /// 电梯原型ID 
        /// </summary>
        public long PrototypeId { get; set; }

        /// <summary>
        /// 是否无障碍
        /// </summary>
        public bool IsBarrierFree { get; set; }

        /// <summary>
        /// 是否消防电梯
        /// </summary>
        public bool IsEmergencyElevator { get; set; }

        /// <summary>
        /// 额定速度
        /// </summary>
        public double RatedSpeed { get; set; }

        /// <summary>
        /// 提升高度
        /// </summary>
        public double WorkingHeight { get; set; }

        /// <summary>
        /// 顶站高度 
        /// </summary>
        public int TopStationHeight { get; set; }

        /// <summary>
        /// 电梯原型
        /// </summary>
        public ElevatorPrototypeDto Prototype { get; set; }

    }
}

using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Project.Application.Contracts.Dtos.Project.ElectroEquipment
{
    /// <summary>
    /// 电梯原型DTO
    /// </summary>
    [Serializable]
    public class ElevatorPrototypeDto
    {
        /// <summary>
        /// 主键
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 工程Id
        /// </summary>
        public long ProjectId { get; set; }

        /// <summary>
        /// 技术标准来源
        /// </summary>
        public string TechLibrarySource { get; set; }

        /// <summary>
        /// 技术标准库原型Id
        /// </summary>
        public long PrototypeSourceId { get; set; }

        /// <summary>
        /// 备注 
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// 电梯类型 
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 电梯名称 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 有无机房 
        /// </summary>
        public bool IsWithMachineRoom { get; set; }

        /// <summary>
        /// 电梯额定载重 
        /// </summary>
        public int RatedLoad { get; set; }

        /// <summary>
        /// 最大载客数量 
        /// </summary>
        public int MaxPassengerCapacity { get; set; }

        /// <summary>
        /// 最小额定速度
        /// </summary>
        public double MinRatedSpeed { get; set; }

        /// <summary>
        /// 最大额定速度
        /// </summary>
        public double MaxRatedSpeed { get; set; }

        /// <summary>
        /// 最小提升高度
        /// </summary>
        public double MinWorkingHeight { get; set; }

        /// <summary>
        /// 最大提升高度
        /// </summary>
        public double MaxWorkingHeight { get; set; }

        /// <summary>
        /// 开门方式
        /// </summary>
        public string DoorSettingMode { get; set; }

        /// <summary>
        /// 门体类型 
        /// </summary>
        public string DoorType { get; set; }

        /// <summary>
        /// 门体宽度 
        /// </summary>
        public int DoorWidth { get; set; }

        /// <summary>
        /// 门体高度 
        /// </summary>
        public int DoorHeight { get; set; }

        /// <summary>
        /// 轿厢尺寸-宽度 
        /// </summary>
        public int CarWidth { get; set; }

        /// <summary>
        /// 轿厢尺寸-深度 
        /// </summary>
        public int CarDepth { get; set; }

        /// <summary>
        /// 轿厢尺寸-高度 
        /// </summary>
        public int CarHeight { get; set; }

        /// <summary>
        /// 井道尺寸-宽度 
        /// </summary>
        public int ShaftWidth { get; set; }

        /// <summary>
        /// 井道尺寸-深度 
        /// </summary>
        public int ShaftDepth { get; set; }

        /// <summary>
        /// 底坑挖深（机房至井道底） 
        /// </summary>
        public int ExcavationDeep { get; set; }

        /// <summary>
        /// 顶站高度
        /// </summary>
        public int TopStationHeight { get; set; }

        /// <summary>
        /// 机房面积
        /// </summary>
        public double MachineRoomArea { get; set; }

        /// <summary>
        /// 机房尺寸-宽度 
        /// </summary>
        public int MachineRoomWidth { get; set; }

        /// <summary>
        /// 机房尺寸-深度
        /// </summary>
        public int MachineRoomDepth { get; set; }

        /// <summary>
        /// 开口尺寸-宽度 
        /// </summary>
        public int DoorOpeningWidth { get; set; }

        /// <summary>
        /// 开口尺寸-高度 
        /// </summary>
        public int DoorOpeningHeight { get; set; }

        /// <summary>
        /// 是否可以编辑
        /// </summary>
        public bool CanEdit { get; set; }
    }
}

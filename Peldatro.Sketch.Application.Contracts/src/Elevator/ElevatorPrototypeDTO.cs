using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Shared.Application.Contracts.Dtos;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Elevator
{
    /// <summary>
    /// 电梯原型参数输入类，承载电梯原型所需的全部构造参数
    /// </summary>
    [Serializable]
    public class ElevatorPrototypeDTO : IInputDto
    {
        /// <summary>
        /// 序号，用于标识电梯实例的唯一编号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 用途，电梯的使用场景或功能分类
        /// </summary>
        public string Purpose { get; set; }

        /// <summary>
        /// 对重位置，如后置、左置、右置
        /// </summary>
        public string CounterWeightPosition { get; set; }

        /// <summary>
        /// 门开向设置，左或右
        /// </summary>
        public string DoorSettingMode { get; set; }

        /// <summary>
        /// 门类型，中分或旁开
        /// </summary>
        public string DoorType { get; set; }

        /// <summary>
        /// 门宽度，默认900mm
        /// </summary>
        public int DoorWidth { get; set; } = 900;

        /// <summary>
        /// 门高度
        /// </summary>
        public int DoorHeight { get; set; }

        /// <summary>
        /// 井道预留尺寸，宽×高（mm），即2X/2Y
        /// </summary>
        public int OpeningsHeight { get; set; } = 1100;

        /// <summary>
        /// OpeningsHeight and OpeningsWidth both default to 1100, so an input that sets neither
        /// describes a square opening; the summary above covers both members and lists width before
        /// height, the reverse of the declaration order.
        /// </summary>
        public int OpeningsWidth { get; set; } = 1100;

        /// <summary>
        /// 额定载重量（kg）
        /// </summary>
        public int RatedLoad { get; set; }

        /// <summary>
        /// 最大允许人数
        /// </summary>
        public int MaxPassengerCapacity { get; set; }

        /// <summary>
        /// 额定功率（kw）
        /// </summary>
        public int RatedPower { get; set; }

        /// <summary>
        /// 额定速度区间，单位（m/s）
        /// </summary>
        public Tuple<double, double> RatedSpeed { get; set; }

        /// <summary>
        /// 轿厢高度（mm）
        /// </summary>
        public int CarHeight { get; set; }

        /// <summary>
        /// 停靠层范围区间（m）
        /// </summary>
        public Tuple<double, double> WorkingHeightRange { get; set; }

        /// <summary>
        /// 停靠层底部距底坑的最小距离
        /// </summary>
        public int TopStationMinimumHeight { get; set; }

        /// <summary>
        /// 机房面宽（mm）
        /// </summary>
        public int MachineRoomWidth { get; set; }

        /// <summary>
        /// 机房深度（mm）
        /// </summary>
        public int MachineRoomDepth { get; set; }

        /// <summary>
        /// 是否有机房
        /// </summary>
        public bool IsWithMachineRoom { get; set; } = true;

        /// <summary>
        /// 轿厢面宽（mm）
        /// </summary>
        public int CarWidth { get; set; } = 1600;

        /// <summary>
        /// 轿厢深度（mm）
        /// </summary>
        public int CarDepth { get; set; } = 1400;

        /// <summary>
        /// 井道面宽（mm）
        /// </summary>
        public int ShaftWidth { get; set; } = 2200;

        /// <summary>
        /// 井道深度（mm）
        /// </summary>
        public int ShaftDepth { get; set; } = 2200;
    }

}

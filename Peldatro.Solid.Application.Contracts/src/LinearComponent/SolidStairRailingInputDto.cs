using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.LinearComponent
{
    /// <summary>
    /// 楼梯栏杆输入类
    /// </summary>
    public class SolidStairRailingInputDto : SolidRailingInputDto
    {
        /// <summary>
        /// 厨房阳台，这个作为扶手属性
        /// </summary>
        public Curve TopRailingCurve { get; set; }
        /// <summary>
        /// 中间层要显示的半截扶手
        /// </summary>
        public Curve MiddleFloorShowTopRailCurve { get; set; }
        /// <summary>
        /// 是否是第1梯段
        /// </summary>
        public bool IsOnFirstFlight { get; set; }
        /// <summary>
        /// 是否是最后1梯段
        /// </summary>
        public bool IsOnLastFlight { get; set; }
    }
}

using Rhino.Geometry;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public partial class StraightFlightDTO
    {
        /// <summary>
        /// 踏步数
        /// </summary>
        public int RisersCount { get; set; } = 0;
        /// <summary>
        /// 梯段的计算轴网
        /// </summary>
        public Plane Plane { get; set; }
        /// <summary>
        /// 前部平台长度
        /// </summary>
        public int PreFlatLength { get; set; } = 0;
        /// <summary>
        /// 后部平台长度
        /// </summary>
        public int PostFlatLength { get; set; } = 0;
        /// <summary>
        /// 梯段长度
        /// </summary>
        public int Length { get; set; }
    }


}

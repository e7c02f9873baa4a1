/*
 * One row of an opening count table. Each property carries a Named caption for display.
 * QuantityByTypicalFloor holds the quantities as an int array, and Remarks is initialised so a new
 * row starts with a non-null string.
 */
using Peldatro.Abstract;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public class OpeningFrameCountDTO
    {
        /// <summary>
        /// 开洞类型
        /// </summary>
        [Named("类型")]
        public string OpeningType { get; set; }
        /// <summary>
        /// 设计编号
        /// </summary>
        [Named("设计编号")]
        public string SerialNumber { get; set; }
        /// <summary>
        /// 洞口尺寸
        /// </summary>
        [Named("洞口尺寸(mm)")]
        public string OpeningSize { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        [Named("数量")]
        public int[] QuantityByTypicalFloor { get; set; } 
        /// <summary>
        /// 备注
        /// </summary>
        [Named("备注")]
        public string Remarks { get; set; }= "";
    }
}

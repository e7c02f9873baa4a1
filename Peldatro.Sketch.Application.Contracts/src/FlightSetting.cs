using Peldatro.Abstract;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    /// <summary>
    /// 梯段属性集合
    /// </summary>
    [Serializable]
    public class FlightSetting
    {
        /// <summary>
        /// 踏步数量
        /// </summary>
        [Field(Label = "踏高数量", AllowInput = true, DefaultValue = 10)]
        public int RisersCount { get; set; }
        /// <summary>
        /// 前置平台长度
        /// </summary>
        [Field(Label = "前置平台长度", AllowInput = true, DefaultValue = 0)]
        public int PreFlatLength { get; set; }
        /// <summary>
        /// 后置平台长度
        /// </summary>
        [Field(Label = "后置平台长度", AllowInput = true, DefaultValue = 0)]
        public int PostFlatLength { get; set; }
    }
}

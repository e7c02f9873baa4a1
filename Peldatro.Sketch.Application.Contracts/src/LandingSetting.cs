using Peldatro.Abstract;
using Newtonsoft.Json;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    /// <summary>
    /// 休息平台属性集合
    /// </summary>
    [Serializable]
    public class LandingSetting
    {
        /// <summary>
        /// 休息平台的进深
        /// </summary>
        [Field(Label = "进深", AllowInput = true, DefaultValue = 1350)]
        public int Depth { get; set; }
    }
}

using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 附属结构构件
    /// </summary>

    [Serializable]
    public abstract class AccessoryStrucrureBaseInputDTO : ExtrudableSketchBaseInputDTO, IAccessoryStructure
    {
        /// <summary>
        /// 是否可自动延伸
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can auto extend; otherwise, <c>false</c>.
        /// </value>
        public override bool IsExtend { get; set; } = true;

        /// <summary>
        /// 构件所在专业
        /// </summary>
        /// <value>
        /// The discipline.
        /// </value>
        public override Discipline Discipline => Discipline.Structure;
    }
}

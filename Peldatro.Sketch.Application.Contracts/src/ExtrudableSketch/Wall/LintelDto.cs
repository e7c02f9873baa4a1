/*
 * Input and output DTOs for a lintel. The input reports itself as a structure-discipline lintel
 * object. The output converts back into a LintelInputDTO by mapping its own values through
 * PeldatroAutoMapper, so GetShapeInput yields an input that carries the output's data.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using System;
using Peldatro.Abstract;
using Peldatro.Common;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall
{
    /// <summary>
    /// 过梁输入对象
    /// </summary>
    [Serializable]
    public class LintelInputDTO : AccessoryBeamBaseInputDTO, IAccessoryStructure
    {
        /// <summary>
        /// 对应的项目模块枚举
        /// </summary>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Lintel;

        /// <inheritdoc/>
        public override string DisplayName => "过梁";

        /// <inheritdoc/>
        public override Discipline Discipline => Discipline.Structure;
    }

    /// <summary>
    /// 过梁输出对象
    /// </summary>
    public class LintelOutputDTO : AccessoryBeamBaseOutputDTO, IAccessoryStructure
    {
        /// <inheritdoc/>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<LintelInputDTO>(this);
        }
    }
}

/*
 * Pairs the generic beam accessory input with its output. The output converts itself back to an
 * input through the auto-mapper for re-editing.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 图元附属结构
    /// </summary>
    [Serializable]
    public class BeamAccessoryInputDTO : AccessoryBeamBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.BeamAccessory;

        public override string DisplayName => "梁附属构造";
    }

    [Serializable]
    public class BeamAccessoryOutputDTO : AccessoryBeamBaseOutputDTO, IAccessoryStructure
    {
        /// <summary>
        /// Maps by matching member names onto a new BeamAccessoryInputDTO, which gets its
        /// ObjectType and DisplayName from that class.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<BeamAccessoryInputDTO>(this);
        }
    }
}

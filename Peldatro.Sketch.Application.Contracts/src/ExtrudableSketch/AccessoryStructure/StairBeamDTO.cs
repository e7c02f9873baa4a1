/*
 * Stair beam input and output types built on the beam accessory bases. The output converts itself
 * back to a StairBeamInputDTO through the auto-mapper.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 梯梁
    /// </summary>
    [Serializable]
    public class StairBeamInputDTO : AccessoryBeamBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.StairBeam;

        public override string DisplayName => "梯梁";
    }
    [Serializable]
    public class StairBeamOutputDTO : AccessoryBeamBaseOutputDTO
    {
        /// <summary>
        /// The resulting input reports the StairBeam object type, whatever the mapped values are.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<StairBeamInputDTO>(this);
        }
    }
}

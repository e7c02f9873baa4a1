/*
 * Tie beam input and output types built on the beam accessory bases. The output converts itself
 * back to a TieBeamInputDTO through the auto-mapper.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 系梁
    /// </summary>
    [Serializable]
    public class TieBeamInputDTO : AccessoryBeamBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.TieBeam;

        public override string DisplayName => "系梁";
    }

    [Serializable]
    public class TieBeamOutputDTO : AccessoryBeamBaseOutputDTO
    {
        /// <summary>
        /// The resulting input reports the TieBeam object type, whatever the mapped values are.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<TieBeamInputDTO>(this);
        }
    }
}

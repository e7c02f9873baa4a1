/*
 * Coping input and output types built on the beam accessory bases. The output maps back to a
 * CopingInputDTO so the member reopens as a coping.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using System;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 附属结构构件，压顶
    /// </summary>
    [Serializable]
    public class CopingInputDTO : AccessoryBeamBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Coping;

        public override string DisplayName => "压顶";
    }

    [Serializable]
    public class CopingOutputDTO : AccessoryBeamBaseOutputDTO
    {
        /// <summary>
        /// Geometry and section members shared with the beam input base carry over by name through
        /// the mapper.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<CopingInputDTO>(this);
        }
    }
}

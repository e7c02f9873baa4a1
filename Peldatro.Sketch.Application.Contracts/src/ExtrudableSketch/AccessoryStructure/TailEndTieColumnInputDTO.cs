using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 附属结构构件，尾墙端柱
    /// </summary> 
    [Serializable]
    public class TailEndTieColumnInputDTO : TieColumnBaseInputDTO
    {
        /// <summary>
        /// 获取对象类型，为常量
        /// </summary>
        /// <value>
        /// The type of the object.
        /// </value>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.TailEndTieColumn;

        /// <summary>
        /// 图元显示的名称，为常量
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        public override string DisplayName => "尾墙端柱";
    }

    /// <summary>
    /// Output form of the tail-end tie column; it converts back to TailEndTieColumnInputDTO.
    /// </summary>
    [Serializable]
    public class TailEndTieColumnOutputDTO : TieColumnBaseOutputDTO
    {
        /// <summary>
        /// Mapping to another input type would change the object type seen after editing.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<TailEndTieColumnInputDTO>(this);
        }
    }
}

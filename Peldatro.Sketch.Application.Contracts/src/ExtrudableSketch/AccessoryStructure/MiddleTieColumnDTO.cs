using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 墙中构造柱
    /// </summary>
    [Serializable]
    public class MiddleTieColumnInputDTO : TieColumnBaseInputDTO
    {
        /// <summary>
        /// 获取对象类型，为常量
        /// </summary>
        /// <value>
        /// The type of the object.
        /// </value>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.MiddleTieColumn;

        /// <summary>
        /// 图元显示的名称，为常量
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        public override string DisplayName => "墙中构造柱";
    }

    /// <summary>
    /// Output form of the mid-wall tie column; it converts back to MiddleTieColumnInputDTO.
    /// </summary>
    [Serializable]
    public class MiddleTieColumnOutputDTO : TieColumnBaseOutputDTO
    {
        /// <summary>
        /// Mapping to another input type would change the object type seen after editing.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<MiddleTieColumnInputDTO>(this);
        }
    }
}

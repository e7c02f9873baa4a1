using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using System;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 附属结构构件，梯柱
    /// </summary> 
    [Serializable]
    public class StairColumnInputDTO : TieColumnBaseInputDTO
    {
        /// <summary>
        /// 获取对象类型，为常量
        /// </summary>
        /// <value>
        /// The type of the object.
        /// </value>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.StairColumn;

        /// <summary>
        /// 图元显示的名称，为常量
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        public override string DisplayName => "梯柱";
    }

    /// <summary>
    /// Output form of the stair column; it converts back to StairColumnInputDTO.
    /// </summary>
    [Serializable]
    public class StairColumnOutputDTO : TieColumnBaseOutputDTO
    {
        /// <summary>
        /// Mapping to another input type would change the object type seen after editing.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<StairColumnInputDTO>(this);
        }
    }
}

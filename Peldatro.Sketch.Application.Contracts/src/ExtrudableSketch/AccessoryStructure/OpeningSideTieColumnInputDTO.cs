using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    /// <summary>
    /// 附属结构构件，洞口侧构造柱
    /// </summary> 
    [Serializable]
    public class OpeningSideTieColumnInputDTO : TieColumnBaseInputDTO
    {
        /// <summary>
        /// 获取对象类型，为常量
        /// </summary>
        /// <value>
        /// The type of the object.
        /// </value>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.OpeningSideTieColumn;

        /// <summary>
        /// 图元显示的名称，为常量
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        public override string DisplayName => "洞口侧构造柱";
    }

    /// <summary>
    /// Output form of the opening-side tie column; it converts back to
    /// OpeningSideTieColumnInputDTO.
    /// </summary>
    [Serializable]
    public class OpeningSideTieColumnOutputDTO : TieColumnBaseOutputDTO
    {
        /// <summary>
        /// Mapping to another input type would change the object type seen after editing.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<OpeningSideTieColumnInputDTO>(this);
        }
    }
}

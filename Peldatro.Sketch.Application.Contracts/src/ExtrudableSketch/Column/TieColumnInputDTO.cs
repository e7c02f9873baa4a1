using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Rhino.Geometry;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column
{
    /// <summary>
    /// Input form of a tie column; it only fixes the object type and display name.
    /// </summary>
    [Serializable]
    public class TieColumnInputDTO: ColumnBaseInputDTO, IAccessoryStructure
    {
        /// <summary>
        /// 对象类型
        /// </summary>
        /// <value>
        /// The type of the object.
        /// </value>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.TieColumn;

        /// <summary>
        /// 图元显示的名称
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        public override string DisplayName => "构造柱";
    }

  
    /// <summary>
    /// Carries section fields with no attributes, so they only pass data through to the input
    /// mapping.
    /// </summary>
    public class TieColumnOutputDTO : ColumnBaseOutputDTO, IAccessoryStructure
    {

        public IRodSection RodSection { get; set; }

        public string SectionTypeStr { get; set; }

        public string PolygonSectionName { get; set; }

        /// <summary>
        /// 将自己本身转换为输入类型
        /// </summary>
        /// <returns></returns>
        public override IShapeInput GetShapeInput()
        {
            // Only the target type is given here, unlike the round and square columns, which name
            // both types.
            return PeldatroAutoMapper.MapTo<TieColumnInputDTO>(this);
        }
    }
}

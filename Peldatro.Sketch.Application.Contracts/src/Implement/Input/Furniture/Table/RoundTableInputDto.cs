/*
 * Input data for a round table with chairs in the architecture discipline. Radius, chair count and
 * chair size are free inputs with no option lists. Their defaults are 600, 4, and 500 by 500.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Sketch.Application.Contracts.Properties;
using Peldatro.Sketch.Application.Contracts.Services;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture.Table
{
    [Serializable]
    public class RoundTableInputDto : FurnitureBaseInputDto
    {
        /// <summary>
        /// Unlike the other furniture inputs, Name here is marked ReadOnly false while AllowInput
        /// is still false.
        /// </summary>
        [Field(Label = "名称", AllowInput = false, ReadOnly = false, DefaultValue = "圆形餐桌")]
        public override string Name { get; set; }
        [Field(Label = "半径", AllowInput = true, ReadOnly = false, DefaultValue = "600")]
        public int Radius { get; set; }
        [Field(Label = "椅子数量", AllowInput = true, ReadOnly = false, DefaultValue = "4")]
        public int ChairsCount{ get; set; }
        [Field(Label = "椅子面宽", AllowInput = true, ReadOnly = false, DefaultValue = "500")]
        public int ChairsLength { get; set; }
        [Field(Label = "椅子进深", AllowInput = true, ReadOnly = false, DefaultValue = "500")]
        public int ChairsWidth { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.RoundTable;
        public override Discipline Discipline => Discipline.Architecture;
        /// <summary>
        /// DisplayName differs from the Name default given in the Field metadata above.
        /// </summary>
        public override string DisplayName => "圆形桌";
        public override byte[] Icon => Resources.RoundTable;
    }
}

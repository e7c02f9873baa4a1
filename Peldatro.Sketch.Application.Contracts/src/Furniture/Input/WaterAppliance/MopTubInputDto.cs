/*
 * Holds the parameters of a mop tub: its length and width, the water supply height, a horizontal
 * offset of the supply point, the drain pipe diameter and the drain's distance from the wall. Each
 * int property carries a Field attribute with a label, preset options and a default, and Name is
 * read-only. The offset's options run from -200 to 200, so the value is signed, and its default of
 * -150 is one of the negative choices; the drain distance options include 0.
 */
using System;
using Peldatro.Common;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance
{
    /// <summary>
    /// No initializer here writes the attribute defaults, so a new instance holds 0 in every int
    /// property, including the offset, until they are applied.
    /// </summary>
    [Serializable]
    public class MopTubInputDto : WaterApplianceBaseInputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "拖布池")]
        public override string Name { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        [Field(Label = "长度", AllowInput = true, Options = new object[] { 350, 400, 450, 500 }, ReadOnly = false, DefaultValue = 400)]
        public int Length { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [Field(Label = "宽度", AllowInput = true, Options = new object[] { 350, 400, 450, 500 }, ReadOnly = false,
            DefaultValue = 400)]
        public int Width { get; set; }
        
        /// <summary>
        /// 供水点高度
        /// </summary>
        [Field(Label = "供水点高度", AllowInput = true, Options = new object[] { 0, 200, 300, 400, 500, 600 }
          , ReadOnly = false, DefaultValue = 500)]
        public int SupplyHeight { get; set; }

        /// <summary>
        /// 供水点水平偏移
        /// </summary>
        [Field(Label = "供水点水平偏移", AllowInput = true, Options = new object[] { - 200,-150, -100, 0, 100, 150, 200 }, ReadOnly = false,
            DefaultValue = -150)]
        public int ColdHorizontalDeviation { get; set; }
        
        /// <summary>
        /// 排水管径
        /// </summary>
        [Field(Label = "排水管径", AllowInput = true, ReadOnly = false, Options = new object[] { 50, 100 }
          , DefaultValue = 50)]
        public int Diameter { get; set; }
        
        
        /// <summary>
        /// 排水点距墙距离
        /// </summary>
        [Field(Label = "排水点距墙距离", AllowInput = true, ReadOnly = false, Options = new object[] {  0, 100, 150, 200}
          , DefaultValue = 100)]
        public int DrainDistanceFromWall { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.MopTub;

        /// <summary>
        /// 专业
        /// </summary>
        public override Discipline Discipline
        {
            get => Discipline.Architecture;
        }
        public override string DisplayName => "拖布池";
        public override byte[] Icon => Contracts.Properties.Resources.Moptub;
    }
}

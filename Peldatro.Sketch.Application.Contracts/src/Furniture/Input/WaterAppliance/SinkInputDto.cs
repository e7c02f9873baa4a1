/*
 * Holds the parameters of a sink: the basin's front width and depth, the water supply height, the
 * cold-hot spacing, the drain pipe diameter and the drain's distance from the wall. Length carries
 * the front width and Width the depth, matching their labels. The supply height is named
 * SupplyWaterHeight here, while the bathtub, mop tub and shower inputs call it SupplyHeight, so
 * code that reads it by name must use the right one.
 */
using System;
using Peldatro.Common;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance
{
    /// <summary>
    /// Only the attributes hold defaults such as 700 and 450, so a freshly constructed instance has
    /// 0 in each int property.
    /// </summary>
    [Serializable]
    public class SinkInputDto : WaterApplianceBaseInputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "洗菜盆")]
        public override string Name { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        [Field(Label = "台盆面宽", AllowInput = true,Options = new object[] {400,500,600,700,800,900,1000}
            , ReadOnly = false, DefaultValue = 700)]
        public int Length { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [Field(Label = "台盆进深", AllowInput = true, Options = new object[] { 300,350,400,450,500 }
            , ReadOnly = false, DefaultValue = 400)]
        public int Width { get; set; }

        /// <summary>
        /// 供水点高度
        /// </summary>
        [Field(Label = "供水点高度", AllowInput = true, Options = new object[] { 300,350,400,450,500, 600 }
            , ReadOnly = false, DefaultValue = 450)]
        public int SupplyWaterHeight { get; set; }

        /// <summary>
        /// 冷热水点间距
        /// </summary>
        [Field(Label = "冷热水点间距", AllowInput = true, Options = new object[] { 100, 150, 200 }
            , ReadOnly = false, DefaultValue = 150)]
        public int ColdHotWaterDistance { get; set; }
        
        /// <summary>
        /// 排水点管径
        /// </summary>
        [Field(Label = "排水点管径", AllowInput = true, ReadOnly = false, Options = new object[] {50,100}, DefaultValue = 50)]
        public int Diameter { get; set; }
        
        /// <summary>
        /// 排水点距墙距离
        /// </summary>
        [Field(Label = "排水点距墙距离", AllowInput = true, ReadOnly = false, Options = new object[] {0,100,150,200}
            , DefaultValue = 100)]
        public int DrainDistanceFromWall { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Sink;
        /// <summary>
        /// 专业
        /// </summary>
        public override Discipline Discipline
        {
            get => Discipline.Architecture;
        }
        /// <summary>
        /// Matches the DefaultValue of Name but stays fixed if Name is changed.
        /// </summary>
        public override string DisplayName => "洗菜盆";
        public override byte[] Icon => Contracts.Properties.Resources.Sink;
    }
}

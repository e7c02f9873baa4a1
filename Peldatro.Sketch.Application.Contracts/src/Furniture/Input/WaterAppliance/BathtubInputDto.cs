/*
 * Holds the editable parameters of a bathtub: its length and width, the water supply height, the
 * spacing between the cold and hot points, the drain pipe diameter and the drain's distance from
 * the wall. Each is an int whose Field attribute gives a label, a list of preset options and a
 * default, and allows input; only Name is marked read-only with input off. The fixed overrides at
 * the end tell the base class which object type, discipline, display name and icon belong to it.
 */
using System;
using Peldatro.Common;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance
{
    /// <summary>
    /// Defaults such as 1800 live only in the attributes, so a freshly constructed instance has 0
    /// in every int property until something applies them.
    /// </summary>
    [Serializable]
    public class BathtubInputDto : WaterApplianceBaseInputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "浴缸")]
        public override string Name { get; set; }
        
        /// <summary>
        /// 长度
        /// </summary>
        [Field(Label = "长度", AllowInput = true, Options = new object[]{ 1500,1600,1700,1800,1900,2000,2100,2400}, ReadOnly = false, DefaultValue = 1800)]
        public int Length { get; set; }
        
        /// <summary>
        /// 宽度
        /// </summary>
        [Field(Label = "宽度", AllowInput = true, Options = new object[] {  700 ,750,800,850,900}, ReadOnly = false,
            DefaultValue = 800)]
        public int Width { get; set; }
        
        /// <summary>
        /// 供水点高度
        /// </summary>
        [Field(Label = "供水点高度", AllowInput = true, ReadOnly = false, Options = new object[] { 0, 200, 300, 400, 500, 600 }
           , DefaultValue = 500)]
        public int SupplyHeight { get; set; }
        
        /// <summary>
        /// 冷热水点间距
        /// </summary>
        [Field(Label = "冷热水点间距", AllowInput = true, Options = new object[] { 100,150,200}
            , ReadOnly = false, DefaultValue = 150)]
        public int ColdHotWaterDistance { get; set; }
        
        /// <summary>
        /// 排水管径
        /// </summary>
        [Field(Label = "排水管径", AllowInput = true, ReadOnly = false, Options = new object[] { 50, 100 },
            DefaultValue = 100)]
        public int Diameter { get; set; }
        
        /// <summary>
        /// 排水点距墙距离
        /// </summary>
        [Field(Label = "排水点距墙距离", AllowInput = true, ReadOnly = false, Options = new object[] { 50, 100 }
            , DefaultValue = 100)]
        public int DrainDistanceFromWall { get; set; }
        /// <summary>
        /// Fixed per class, not per instance.
        /// </summary>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Bathtub;
        /// <summary>
        /// 专业
        /// </summary>
        public override Discipline Discipline
        {
            get => Discipline.Architecture;
        }

        public override string DisplayName => "浴缸";
        public override byte[] Icon => Contracts.Properties.Resources.Bathtub;
    }
}

/*
 * Holds the parameters of a square floor drain: the outer frame's length and width, the drain pipe
 * diameter and the drain's distance from the wall. It has no supply height or cold-hot spacing, so
 * it describes a drain point only. Name is read-only, the other properties take input from their
 * listed options, and the overrides below fix the object type, discipline, display name and icon.
 */
using System;
using Peldatro.Common;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance
{
    /// <summary>
    /// As with the other appliances, the attribute defaults are not assigned in code, so new
    /// instances start with 0 in each int property.
    /// </summary>
    [Serializable]
    public class FloorDrainInputDto : WaterApplianceBaseInputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "方形地漏")]
        public override string Name { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        [Field(Label = "外框长度", AllowInput = true, ReadOnly = false, Options = new object[] { "100","120","150","200","300"},
            DefaultValue = "200")]
        public int Length { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        [Field(Label = "外框宽度", AllowInput = true, ReadOnly = false, Options = new object[] { "100","120","150" }
          , DefaultValue = "200")]
        public int Width { get; set; }
        
        /// <summary>
        /// 排水管径
        /// </summary>
        [Field(Label = "排水管径", AllowInput = true, ReadOnly = false, Options = new object[] {"50","75","100"}, DefaultValue = "50")]
        public int Diameter { get; set; }
       
        /// <summary>
        /// 排水点距墙距离
        /// </summary>
        [Field(Label = "排水点距墙距离", AllowInput = true, ReadOnly = false, Options = new object[] { "100","150","200" }
            , DefaultValue = "100")]
        public int DrainDistanceFromWall { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.FloorDrain;
        /// <summary>
        /// 专业
        /// </summary>
        public override Discipline Discipline
        {
            get => Discipline.Architecture;
        }

        public override string DisplayName => "方形地漏";
        public override byte[] Icon => Contracts.Properties.Resources.Floordrain;
    }
}

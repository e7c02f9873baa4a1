/*
 * Input data for a closetool water appliance in the architecture discipline. Field metadata fixes
 * Name as read-only and not open to input. Supply height, horizontal supply offset, drain diameter
 * and drain distance from the wall are inputs chosen from option lists, with defaults of 200,
 * -150, 100 and 320.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.Toilet
{
    [Serializable]
    public class ClosetoolInputDto : WaterApplianceBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "座便器")]
        public override string Name { get; set; }

        [Field(Label = "供水点高度", AllowInput = true, ReadOnly = false, Options = new object[] { 200, 250, 300, 350, 400 }, DefaultValue = 200)]
        public int SupplyHeight { get; set; }
        /// <summary>
        /// The options run from -200 to 200 and include 0, so the offset may be negative.
        /// </summary>
        [Field(Label = "供水点水平偏移", AllowInput = true, Options = new object[] { -200, -150, -100, 0, 100, 150, 200 }, ReadOnly = false, DefaultValue = -150)]
        public int ColdHorizontalDeviation { get; set; }

        [Field(Label = "排水点管径", AllowInput = true, ReadOnly = false, Options = new object[] { 50, 100 }, DefaultValue = 100)]
        public int Diameter { get; set; }

        /// <summary>
        /// Only two distances are offered here, 320 and 420, while the squat toilet offers four.
        /// </summary>
        [Field(Label = "排水点距墙距离", AllowInput = true, ReadOnly = false, Options = new object[] { 320, 420 }, DefaultValue = 320)]
        public int DrainDistanceFromWall { get; set; }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.Closetool;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "座便器";
        public override byte[] Icon => Resources.Closetool;
    }
}

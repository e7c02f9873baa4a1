/*
 * Input data for a squat toilet water appliance in the architecture discipline. Field metadata
 * fixes Name as read-only. The four plumbing inputs match the closetool's in names, supply options
 * and defaults (200, -150, 100, 320). Only the drain distance list is wider here.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.Toilet
{
    [Serializable]
    public class SquatToiletInputDto : WaterApplianceBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "蹲便器")]
        public override string Name { get; set; }

        [Field(Label = "供水点高度", AllowInput = true, ReadOnly = false, Options = new object[] { 200, 250, 300, 350, 400 }, DefaultValue = 200)]
        public int SupplyHeight { get; set; }
        /// <summary>
        /// The options run symmetrically from -200 to 200 and include 0, so negative offsets are
        /// allowed.
        /// </summary>
        [Field(Label = "供水点水平偏移", AllowInput = true, Options = new object[] { -200, -150, -100, 0, 100, 150, 200 }, ReadOnly = false, DefaultValue = -150)]
        public int ColdHorizontalDeviation { get; set; }
        [Field(Label = "排水点管径", AllowInput = true, ReadOnly = false, Options = new object[] { 50, 100 }, DefaultValue = 100)]
        public int Diameter { get; set; }

        /// <summary>
        /// There are four distances, from 320 to 470 in steps of 50, against the closetool's two.
        /// </summary>
        [Field(Label = "排水点距墙距离", AllowInput = true, ReadOnly = false, Options = new object[] { 320, 370, 420, 470 }, DefaultValue = 320)]
        public int DrainDistanceFromWall { get; set; }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.SquatToilet;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "蹲便器";
        public override byte[] Icon => Resources.SquatToilet;
    }
}

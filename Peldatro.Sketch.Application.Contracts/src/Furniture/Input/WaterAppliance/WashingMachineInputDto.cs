/*
 * Input data for a washing machine water appliance in the architecture discipline. Length and
 * Width each come from an option list and default to 600. The drain distance from the wall is an
 * input ranging from 0 to 200. Name and Diameter are both marked read-only and not open to input,
 * so their defaults stand unless code sets them.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance
{
    [Serializable]
    public class WashingMachineInputDto : WaterApplianceBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "洗衣机")]
        public override string Name { get; set; }
        [Field(Label = "面宽", AllowInput = true, Options = new object[] { 550, 600, 650, 700 }, ReadOnly = false, DefaultValue = 600)]
        public int Length { get; set; }
        [Field(Label = "进深", AllowInput = true, Options = new object[] { 550, 600, 650 }, ReadOnly = false, DefaultValue = 600)]
        public int Width { get; set; }

        /// <summary>
        /// The options 50, 75 and 100 are listed, but AllowInput is false and ReadOnly is true, so
        /// the default of 50 is the value shown.
        /// </summary>
        [Field(Label = "排水管径", AllowInput = false, ReadOnly = true, Options = new object[] { "50", "75", "100" }, DefaultValue = "50")]
        public int Diameter { get; set; }
        [Field(Label = "排水管距墙距离", AllowInput = true, ReadOnly = false, Options = new object[] { 0, 50, 100, 150, 200 }, DefaultValue = 100)]
        public int DrainDistanceFromWall { get; set; }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.WashingMachine;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "洗衣机";
        public override byte[] Icon => Resources.WashMachine;
    }
}

/*
 * Input data for a urinal water appliance in the architecture discipline, with Name fixed and
 * read-only. It has the same four plumbing inputs as the toilets but different option sets. The
 * supply height defaults to 600, the drain diameter to 50 and the drain distance to 100, and the
 * horizontal offset keeps its default of -150.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.Toilet
{
    [Serializable]
    public class UrinalInputDto : WaterApplianceBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "小便器")]
        public override string Name { get; set; }

        /// <summary>
        /// The options run from 300 to 800 in steps of 100, which is higher than the toilets' 200
        /// to 400 range.
        /// </summary>
        [Field(Label = "供水点高度", AllowInput = true, Options = new object[] { 300, 400, 500, 600, 700, 800 }, ReadOnly = false, DefaultValue = "600")]
        public int SupplyHeight { get; set; }
        [Field(Label = "供水点水平偏移", AllowInput = true, Options = new object[] { -200, -150, -100, 0, 100, 150, 200 }, ReadOnly = false, DefaultValue = -150)]
        public int ColdHorizontalDeviation { get; set; }

        [Field(Label = "排水点管径", AllowInput = true, ReadOnly = false, Options = new object[] { 50, 100 }, DefaultValue = 50)]
        public int Diameter { get; set; }
        /// <summary>
        /// The options include 0, which the toilet drain distance lists do not offer.
        /// </summary>
        [Field(Label = "排水点距墙距离", AllowInput = true, ReadOnly = false, Options = new object[] { 0, 100, 150, 200 }, DefaultValue = 100)]
        public int DrainDistanceFromWall { get; set; }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.Urinal;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "小便器";
        public override byte[] Icon => Resources.Urinal;
    }
}

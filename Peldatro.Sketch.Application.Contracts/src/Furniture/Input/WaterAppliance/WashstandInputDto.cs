/*
 * Input data for a washstand water appliance in the architecture discipline. It sizes the
 * countertop and its basins separately: the countertop defaults to 900 by 550, the basin to 600 by
 * 400, with one basin out of an option of 1 or 2. Supply height (default 450), cold-hot spacing
 * (default 150), drain diameter (default 50) and drain distance (default 100) are inputs from
 * option lists. Name is fixed and read-only.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance
{
    [Serializable]
    public class WashstandInputDto : WaterApplianceBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "盥洗台")]
        public override string Name { get; set; }
        /// <summary>
        /// Only 1 or 2 basins are offered. The basin size fields below describe a single basin.
        /// </summary>
        [Field(Label = "台盆数量", AllowInput = true, Options = new object[] { 1, 2 }, ReadOnly = false, DefaultValue = 1)]
        public int BasinsCount { get; set; }

        [Field(Label = "台面面宽", AllowInput = true, Options = new object[] { 600, 700, 800, 900, 1000, 1200, 1500, 1800, 2000 , 2400}, ReadOnly = false, DefaultValue = 900)]
        public int CountertopLength { get; set; }
        [Field(Label = "台面进深", AllowInput = true, Options = new object[] { 450, 500, 550, 600 }, ReadOnly = false, DefaultValue = 550)]
        public int CountertopWidth { get; set; }

        [Field(Label = "台盆面宽", AllowInput = true, Options = new object[] { 400, 500, 600, 700, 800, 900, 1000 }, ReadOnly = false, DefaultValue = 600)]
        public int BasinsLength { get; set; }
        [Field(Label = "台盆进深", AllowInput = true, Options = new object[] { 300, 350, 400, 450, 500 }, ReadOnly = false, DefaultValue = 400)]
        public int BasinsWidth { get; set; }

        [Field(Label = "供水点高度", AllowInput = true, Options = new object[] { 300, 350, 400, 450, 500, 600 }, ReadOnly = false, DefaultValue = 450)]
        public int SupplyHeight { get; set; }
        /// <summary>
        /// ColdHorizontalDeviation and HotDistanceFromWall carry no Field attribute, unlike the
        /// other inputs. As ints without initializers, they start at 0.
        /// </summary>
        public int ColdHorizontalDeviation { get; set; }
        public int HotDistanceFromWall { get; set; }
        /// <summary>
        /// This is the spacing between the cold and hot water points, offered as 100, 150 or 200.
        /// </summary>
        [Field(Label = "冷热水点间距", AllowInput = true, Options = new object[] { 100, 150, 200 }, ReadOnly = false, DefaultValue = 150)]
        public int ColdHotWaterDistance { get; set; }

        [Field(Label = "排水点管径", AllowInput = true, ReadOnly = false, Options = new object[] { 50, 100 }, DefaultValue = 50)]
        public int Diameter { get; set; }

        [Field(Label = "排水点距墙距离", AllowInput = true, ReadOnly = false, Options = new object[] { 0, 100, 150, 200 }, DefaultValue = 100)]
        public int DrainDistanceFromWall { get; set; }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.Washstand;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "盥洗台";
        public override byte[] Icon => Resources.Washstand;
    }
}

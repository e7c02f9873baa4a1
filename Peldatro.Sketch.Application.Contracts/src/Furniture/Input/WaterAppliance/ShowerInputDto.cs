/*
 * Holds the parameters of a shower head: the water supply height and the spacing between the cold
 * and hot points. It has no length, width or drain settings, only the two supply values, each with
 * a Field attribute giving options and a default; Name is read-only.
 */
using System;
using Peldatro.Common;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance
{
    /// <summary>
    /// New instances start with 0 in both ints, since the defaults of 900 and 150 sit only in the
    /// attributes.
    /// </summary>
    [Serializable]
    public class ShowerInputDto : WaterApplianceBaseInputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "淋浴花洒")]
        public override string Name { get; set; }
        
        /// <summary>
        /// 供水点高度
        /// </summary>
        [Field(Label = "供水点高度", AllowInput = true, ReadOnly = false,Options = new object[] {600,700,800,900,1000}
          , DefaultValue =900)]
        public int SupplyHeight { get; set; }
        
        /// <summary>
        /// 冷热水点间距
        /// </summary>
        [Field(Label = "冷热水点间距", AllowInput = true, Options = new object[] { 100, 150, 200 }
            , ReadOnly = false, DefaultValue = 150)]
        public int ColdHotWaterDistance { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Shower;
        /// <summary>
        /// 专业
        /// </summary>
        public override Discipline Discipline
        {
            get => Discipline.Architecture;
        }
        public override string DisplayName => "淋浴花洒";
        public override byte[] Icon => Contracts.Properties.Resources.Shower;
    }
}

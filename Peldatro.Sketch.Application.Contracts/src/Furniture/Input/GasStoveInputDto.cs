/*
 * Input form for a gas stove. The chosen style sets the face width, the depth is fixed at 410 and
 * a spacing of 90 is preset.
 */
using System;
using Peldatro.Common;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input
{
    [Serializable]
    public class GasStoveInputDto : FurnitureBaseInputDto

    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "燃气灶")]
        public override string Name { get; set; }

        [Field(Label = "样式类型", AllowInput = true, Options = new object[] { "双灶头", "单灶头" }, ReadOnly = false,
            DefaultValue = "双灶头",OnChangedMethod = "StyleTypeChanged")]
        public string StyleType { get; set; }

        [Field(Label = "面宽", AllowInput = false, ReadOnly = true, DefaultValue = "730")]
        public int Length { get; set; }

        [Field(Label = "进深", AllowInput = false, ReadOnly = true, DefaultValue = "410")]
        public int Width { get; set; }
        
        /// <summary>
        /// This property has no Field attribute, so it keeps the 90 initializer unless code or
        /// mapping from GasStoveOutputDto assigns it.
        /// </summary>
        public int Spacing { get; set; } = 90;

        #region Abstract Members

        public override PeldatroObjectType ObjectType => PeldatroObjectType.GasStove;

        public override string DisplayName => "燃气灶";
        public override Discipline Discipline => Discipline.Architecture;
        public override byte[] Icon => Contracts.Properties.Resources.Gasstove;

        #endregion

        /// <summary>
        /// OnChangedMethod on StyleType names this method as a string, so renaming it breaks that
        /// link. It updates only Length and leaves Width at its own value.
        /// </summary>
        public void StyleTypeChanged()
        {
            // The match is exact: 双灶头 gives 730, and any other value, such as 单灶头, gives 370.
            Length = StyleType.Equals("双灶头") ? 730 : 370;
        }
    }
}

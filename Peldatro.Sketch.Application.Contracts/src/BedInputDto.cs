/*
 * Input form of a bed. The name is fixed and read-only, and length and width come with preset
 * option lists and attribute defaults. Its overrides report the bed object type, the architecture
 * discipline, a display name and an icon from the resources.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Abstract;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    /// <summary>
    /// Length and Width have no initializers, so an instance built in code starts both at 0. The
    /// values 2000 and 1200 exist only as the Field attributes' DefaultValue.
    /// </summary>
    [Serializable]
    public class BedInputDto : FurnitureBaseInputDto
    {
        /// <summary>
        /// 构件名称
        /// </summary>
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "床")]
        public override string Name { get; set; } = "床";
        /// <summary>
        /// 长度
        /// </summary>
        [Field(Label = "长度", AllowInput = true,Options = new object[] { 1800,1900,2000,2100,2200 }, ReadOnly = false, DefaultValue = 2000)]
        public int Length { get; set; }
        /// <summary>
        /// 宽度
        /// </summary>
        [Field(Label = "宽度", AllowInput = true, Options = new object[] { 800,900,1000,1100,1200,1300,1400,1500 }, ReadOnly = false, DefaultValue = 1200)]
        public int Width { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Bed;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "床";
        public override byte[] Icon => Resources.Bed;
    }
}

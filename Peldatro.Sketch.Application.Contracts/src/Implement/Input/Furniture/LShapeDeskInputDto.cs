/*
 * Input data for an L-shaped desk in the architecture discipline, with Name fixed and read-only.
 * The main part is sized by Length and Width (defaults 1650 and 750). The side part is sized by
 * SidePartLength and SidePartWidth (defaults 800 and 450). All four are free inputs with no option
 * lists.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture
{
    [Serializable]
    public class LShapeDeskInputDto : FurnitureBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "L形书桌")]
        public override string Name { get; set; }
        [Field(Label = "主桌长度", AllowInput = true, ReadOnly = false, DefaultValue = "1650")]
        public int Length { get; set; }
        [Field(Label = "主桌宽度", AllowInput = true, ReadOnly = false, DefaultValue = "750")]
        public int Width { get; set; }
        [Field(Label = "附桌长度", AllowInput = true, ReadOnly = false, DefaultValue = "800")]
        public int SidePartLength { get; set; }
        [Field(Label = "附桌宽度", AllowInput = true, ReadOnly = false, DefaultValue = "450")]
        public int SidePartWidth { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.LShapeDesk;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "L形书桌";
        public override byte[] Icon => Resources.IShapeDesk;
    }
}

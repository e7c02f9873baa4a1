/*
 * Input data for a chair in the architecture discipline, with Name fixed and read-only. Length and
 * Width share the options 450 to 650 in steps of 50. Their defaults differ: 500 for Length and 550
 * for Width.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture
{
    [Serializable]
    public class ChairInputDto : FurnitureBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "椅子")]
        public override string Name { get; set; }
        [Field(Label = "长度", AllowInput = true, Options = new object[] { 450, 500, 550, 600, 650 }, ReadOnly = false, DefaultValue = 500)]
        public int Length { get; set; }
        [Field(Label = "宽度", AllowInput = true, Options = new object[] { 450, 500, 550, 600, 650 }, ReadOnly = false, DefaultValue = 550)]
        public int Width { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Chair;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "椅子";
        public override byte[] Icon => Resources.Chair;
    }
}

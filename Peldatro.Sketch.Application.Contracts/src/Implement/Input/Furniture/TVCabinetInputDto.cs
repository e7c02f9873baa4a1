/*
 * Input data for a TV cabinet in the architecture discipline, with Name fixed and read-only.
 * Length is chosen from twelve values between 1200 and 3000 and defaults to 2400. Width is chosen
 * from 350 to 600 in steps of 50 and defaults to 450.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture
{
    [Serializable]
    public class TVCabinetInputDto : FurnitureBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "电视柜")]
        public override string Name { get; set; }
        [Field(Label = "长度", AllowInput = true, Options = new object[] { 1200, 1300, 1400, 1500, 1600, 1700, 1800, 2000, 2100, 2400, 2700, 3000 }, ReadOnly = false, DefaultValue = 2400)]
        public int Length { get; set; }
        [Field(Label = "宽度", AllowInput = true, Options = new object[] { 350, 400, 450, 500, 550, 600 }, ReadOnly = false, DefaultValue = 450)]
        public int Width { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.TVCabinet;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "电视柜";
        public override byte[] Icon => Resources.TVcabinet;
    }
}

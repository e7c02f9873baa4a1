/*
 * Input data for a refrigerator in the architecture discipline, with Name fixed and read-only.
 * Length is chosen from 550 to 700 and Width from 550 to 650, and both default to 600. These
 * option sets match those of WashingMachineInputDto.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture
{
    [Serializable]
    public class RefrigeratorInputDto: FurnitureBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "冰箱")]
        public override string Name { get; set; }
        [Field(Label = "面宽", AllowInput = true, Options = new object[] { 550, 600, 650, 700 }, ReadOnly = false, DefaultValue = 600)]
        public int Length { get; set; }
        [Field(Label = "进深", AllowInput = true, Options = new object[] { 550, 600, 650 }, ReadOnly = false, DefaultValue = 600)]
        public int Width { get; set; }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.Refrigerator;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "冰箱";
        public override byte[] Icon => Resources.Refrigerator;
    }
}

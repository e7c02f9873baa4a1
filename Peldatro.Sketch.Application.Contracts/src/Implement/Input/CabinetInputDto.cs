/*
 * Input data for a cabinet in the architecture discipline, with Name fixed and read-only. Length
 * and Width are free inputs with no option list. Their defaults are 2000 and 600, given as strings
 * in the metadata, and neither property has an initializer.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input
{
    [Serializable]
    public class CabinetInputDto : FurnitureBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "衣柜")]
        public override string Name { get; set; }
        [Field(Label = "面宽", AllowInput = true, ReadOnly = false, DefaultValue = "2000")]
        public int Length { get; set; }
        [Field(Label = "进深", AllowInput = true, ReadOnly = false, DefaultValue = "600")]
        public int Width { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Cabinet;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "衣柜";
    }
}

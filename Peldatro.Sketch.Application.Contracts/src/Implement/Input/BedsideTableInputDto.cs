/*
 * Input data for a bedside table in the architecture discipline. Field metadata fixes Name as
 * read-only. Length and Width are chosen from 400 to 600 in steps of 50, and both the metadata
 * default and the property initializer are 450.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Sketch.Application.Contracts.Properties;
using Peldatro.Sketch.Application.Contracts.Services;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input
{
    [Serializable]
    public class BedsideTableInputDto : FurnitureBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "床头柜")]
        public override string Name { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.BedsideTable;
        public override Discipline Discipline => Discipline.Architecture;
        /// <summary>
        /// DisplayName differs from the Name default by an added parenthetical suffix.
        /// </summary>
        public override string DisplayName => "床头柜（有灯）";
        [Field(Label = "面宽", AllowInput = true, Options = new object[] { 400, 450, 500, 550, 600 }, ReadOnly = false, DefaultValue = 450)]
        public int Length { get; set; } = 450;
        [Field(Label = "进深", AllowInput = true, Options = new object[] { 400, 450, 500, 550, 600 }, ReadOnly = false, DefaultValue = 450)]
        public int Width { get; set; } = 450;


        public override byte[] Icon => Resources.BedSideTable;
    }
}

/*
 * Describes a rectangular tea table's editable parameters: a fixed name plus length and width,
 * whose Field attributes give panel labels, suggested options and defaults, while read-only
 * overrides report its type, discipline, display name and icon.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using Peldatro.Sketch.Application.Contracts.Services;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture.Table
{
    /// <summary>
    /// Parameter set for a rectangular tea table.
    /// </summary>
    [Serializable]
    public class SquareTeaTableInputDto : FurnitureBaseInputDto
    {
        /// <summary>
        /// AllowInput is false and ReadOnly is true, unlike the round table's name, so this default
        /// name is not meant to be edited.
        /// </summary>
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "方形茶几")]
        public override string Name { get; set; }
        /// <summary>
        /// The default length of 1400 is set together with the default width of 600.
        /// </summary>
        [Field(Label = "长度", AllowInput = true, Options = new object[] { 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 2000 }, ReadOnly = false, DefaultValue = 1400)]
        public int Length { get; set; }
        /// <summary>
        /// AllowInput lets values outside these options through, and nothing here keeps the width
        /// below the length.
        /// </summary>
        [Field(Label = "宽度", AllowInput = true, Options = new object[] { 450, 500, 550, 600, 700, 800 }, ReadOnly = false, DefaultValue = 600)]
        public int Width { get; set; }
        /// <summary>
        /// These members are fixed per class, so every instance reports the same type and
        /// discipline whatever its sizes.
        /// </summary>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.SquareTeaTable;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "方形茶几";
        public override byte[] Icon => Resources.SquareTeaTable;
    }
}

/*
 * Input data for a rectangular table with chairs in the architecture discipline, with Name fixed
 * and read-only. The table Length is chosen from sixteen values between 700 and 3000 (default
 * 1500). Width ranges from 600 to 1000 (default 750). Chair counts along each direction range from
 * 1 to 9, and chair dimensions range from 450 to 650. Every input comes from an option list.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Sketch.Application.Contracts.Properties;
using Peldatro.Sketch.Application.Contracts.Services;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture.Table
{
    [Serializable]
    public class SquareTableInputDto : FurnitureBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "方形餐桌")]
        public override string Name { get; set; }
        [Field(Label = "长度", Options = new object[] { 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 2000, 2400, 2700, 3000 }, AllowInput = true, ReadOnly = false, DefaultValue = 1500)]
        public int Length { get; set; }
        [Field(Label = "宽度", AllowInput = true, Options = new object[] { 600, 650, 700, 750, 800, 900, 1000 }, ReadOnly = false, DefaultValue = 750)]
        public int Width { get; set; }
        /// <summary>
        /// This counts the chairs along the length direction, from 1 to 9, with a default of 2. The
        /// width direction below defaults to 1.
        /// </summary>
        [Field(Label = "长向的椅子数量", AllowInput = true, Options = new object[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, ReadOnly = false, DefaultValue = 2)]
        public int CountOnlength { get; set; }
        [Field(Label = "宽向的椅子数量", AllowInput = true, Options = new object[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, ReadOnly = false, DefaultValue = 1)]
        public int CountOnWidth { get; set; }
        /// <summary>
        /// ChairLength and ChairWidth share the options 450 to 650 and both default to 500.
        /// </summary>
        [Field(Label = "椅子进深", AllowInput = true, Options = new object[] { 450, 500, 550, 600, 650 }, ReadOnly = false, DefaultValue = 500)]
        public int ChairLength { get; set; }
        [Field(Label = "椅子面宽", AllowInput = true, Options = new object[] { 450, 500, 550, 600, 650 }, ReadOnly = false, DefaultValue = 500)]
        public int ChairWidth { get; set; }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.SquareTable;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "方形桌";
        public override byte[] Icon => Resources.SquareTable;
    }
}

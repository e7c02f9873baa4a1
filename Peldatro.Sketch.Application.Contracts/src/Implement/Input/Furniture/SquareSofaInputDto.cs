/*
 * Input data for a square sofa in the architecture discipline, with Name fixed and read-only.
 * Length, Width and SeatsCount are chosen from option lists with defaults of 900, 700 and 1.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Properties;
using System;
using System.Drawing;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture
{
    [Serializable]
    public class SquareSofaInputDto : FurnitureBaseInputDto
    {
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "方形沙发")]
        public override string Name { get; set; }
        /// <summary>
        /// The options jump from 900 to 1500, so there is nothing listed between single-seat and
        /// larger sizes. The default of 900 sits in the lower group.
        /// </summary>
        [Field(Label = "面宽", AllowInput = true, Options = new object[] { 800, 900, 1500, 1600, 1800, 2000, 2100, 2400, 2500, 3000 }, ReadOnly = false, DefaultValue = 900)]
        public int Length {  get; set; }
        [Field(Label = "进深", AllowInput = true, Options = new object[] { 600, 700, 800, 900, 1000, 1100 }, ReadOnly = false, DefaultValue = 700)]
        public int Width { get; set; }
        /// <summary>
        /// One to four seats are offered; the default is 1.
        /// </summary>
        [Field(Label = "沙发座数量", AllowInput = true, Options = new object[] { 1, 2, 3, 4 }, ReadOnly = false, DefaultValue = 1)]
        public int SeatsCount { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.SquareSofa;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "方形沙发";
        public override byte[] Icon => Resources.SquareSoft;
    }
}

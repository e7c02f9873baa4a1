/*
 * Input form for a strip cabinet, fixed to the Architecture discipline. Its depth is picked from
 * options between 300 and 650, with 600 as the default, and it also carries a direction and a base
 * curve.
 */
using System;
using Peldatro.Common;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input
{
    [Serializable]
    public class StripCabinetInputDto: FurnitureBaseInputDto
    {
        /// <summary>
        /// 名称
        /// </summary>
        [Field(Label = "名称", AllowInput = false, ReadOnly = true, DefaultValue = "条柜")]
        public override string Name { get; set; }
        public override PeldatroObjectType ObjectType => PeldatroObjectType.StripCabinet;

        public override string DisplayName => "条柜";

        /// <summary>
        /// 专业
        /// </summary>
        public override Discipline Discipline
        {
            get => Discipline.Architecture;
        }

        /// <summary>
        /// 进深
        /// </summary>
        [Field(Label = "进深", AllowInput = true, Options = new object[] {300,400,450,500,550,600,650},ReadOnly = false, DefaultValue = 600)]
        public int Depth { get; set; }
        /// <summary>
        /// 朝向
        /// </summary>
        public int Direction { get; set; }

        /// <summary>
        /// Like Direction, this property has no Field attribute. StripCabinetOutputDto maps its own
        /// BaseCurve back into it when GetShapeInput runs.
        /// </summary>
        public Curve BaseCurve { get; set; }
        public override byte[] Icon => Contracts.Properties.Resources.Stripcabinet;
    }
}

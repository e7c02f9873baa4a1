/*
 * Provides the editable input for unit dividing lines, an architecture sketch whose only own data
 * is a list of curves; on copy, the base transform walk moves each curve in place.
 */
using System;
using System.Collections.Generic;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public class UnitDividingInputDTO : SketchBaseInputDto
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.UnitDividing;
        public override string DisplayName => "单元分割线";
        public override Discipline Discipline => Discipline.Architecture;
        /// <summary>
        /// 单元分割线
        /// 点字段，用来获取分割线的点集，水平线的情况下前端选择上方的点，垂直线的情况下前端选择右边的点
        /// </summary>
        public List<Curve> DividingLines { get; set; }        
    }
}

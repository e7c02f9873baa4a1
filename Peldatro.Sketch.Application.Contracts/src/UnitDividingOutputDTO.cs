/*
 * Returns unit dividing lines for display and converts them back to a UnitDividingInputDTO through
 * PeldatroAutoMapper; both types share the DividingLines curve list.
 */
using System.Collections.Generic;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class UnitDividingOutputDTO : SketchBaseOutputDto
    {

        /// <summary>
        /// 单元分割线
        /// 点字段，用来获取分割线的点集，水平线的情况下前端选择上方的点，垂直线的情况下前端选择右边的点
        /// </summary>
        public List<Curve> DividingLines { get; set; }

        public override IShapeInput GetShapeInput()
        {
            return PeldatroAutoMapper.MapTo<UnitDividingOutputDTO, UnitDividingInputDTO>(this);
        }
    }
}

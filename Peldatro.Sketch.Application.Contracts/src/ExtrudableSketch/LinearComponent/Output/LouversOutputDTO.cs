/*
 * Output DTOs for linear components. The base mirrors the input base's plane, base curve and
 * serial number by name, and LouversOutputDTO builds its editable input by mapping itself to
 * LouversInputDTO with MapTo.
 */
using Peldatro.Common;
using Peldatro.Abstract;
using Rhino.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Input;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Output
{
    /// <summary>
    /// 线性构件
    /// </summary>
    public abstract class LinearComponentBaseOutputDTO : ExtrudableSketchBaseOutputDTO
    {
        public Plane Plane { get; set; }
        public Curve BaseCurve { get; set; }
        public string SerialNumber { get; set; }
    }

    public class LouversOutputDTO:LinearComponentBaseOutputDTO
    {
        public override IShapeInput GetShapeInput()
        {
            return this.MapTo<LouversOutputDTO, LouversInputDTO>();
        }
    }
}

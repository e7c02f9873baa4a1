/*
 * Output DTOs for railings that mirror the input's settings, connection ids and top-rail curves by
 * name; each concrete type maps itself back to its matching input with MapTo. Rail is overridden
 * to return null for every railing.
 */
using Peldatro.Common;
using Peldatro.Abstract;
using Rhino.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Input;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Output
{
    /// <summary>
    /// 栏杆
    /// </summary>
    public abstract class RailingBaseOutputDto : LinearComponentBaseOutputDTO
    {
        public override Curve Rail => null;
        public string RailingPrototypeType { get; set; }
        public int Length { get; set; }
        public override int Height { get; set; }
        public int BackOffSetLength { get; set; }
        public int UnitMaxLength { get; set; }
        public int UnitFromGround { get; set; }
        public int UnitFromTop { get; set; }
        /// <summary>
        /// As on the input side, zero means this end is not linked to another railing.
        /// </summary>
        public long EndPointConnectId {
            get;set;
        }
        public long StartPointConnectId
        {
            get; set;
        }
        public Curve StartExtendCurve { get; set; }
        public Curve EndExtendCurve { get; set; }
        public Curve RealTopRailingCurve { get; set; }
        public Curve TopRailingCurve { get; set; }
    }

    public class RailingOutputDto : RailingBaseOutputDto
    {
        public override IShapeInput GetShapeInput()
        {
            return this.MapTo<RailingOutputDto, RailingInputDto>();
        }
    }

    public class StairRailingOutputDto : RailingBaseOutputDto
    {
        public Curve MiddleFloorShowTopRailCurve { get; set; }
        public bool IsOnFirstFlight { get; set; }
        public bool IsOnLastFlight { get; set; }

        public override IShapeInput GetShapeInput()
        {
            return this.MapTo<StairRailingOutputDto, StairRailingInputDto>();
        }
    }

}

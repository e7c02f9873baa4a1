/*
 * Concrete railing inputs: a plain railing and a stair railing. The stair variant adds a
 * middle-floor top-rail curve and first/last-flight flags. It also starts with zero side setback
 * and fixes IsExtend to true.
 */
using Rhino.Geometry;
using System;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Input
{
    /// <summary>
    /// 栏杆
    /// </summary>
    [Serializable]
    public class RailingInputDto : RailingBaseInputDto
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Railing;
        public override string DisplayName { get { return "栏杆"; } }
        public override Discipline Discipline => Discipline.Architecture;
    }

    [Serializable]
    public class StairRailingInputDto : RailingBaseInputDto
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.StairRailing;
        public override string DisplayName { get { return "楼梯栏杆"; } }
        public override Discipline Discipline => Discipline.Architecture;
        public Curve MiddleFloorShowTopRailCurve { get; set; }
        public bool IsOnFirstFlight { get; set; }
        public bool IsOnLastFlight { get; set; }
        /// <summary>
        /// Redeclared without an initializer, so a stair railing reads 0 here rather than the
        /// base's 1200 until the value is set.
        /// </summary>
        public override int UnitMaxLength
        { 
            get;
            set; 
        }
        public override int BackOffSetLength { get; set; } = 0;
        public override bool IsExtend { get => true; }

    }

}

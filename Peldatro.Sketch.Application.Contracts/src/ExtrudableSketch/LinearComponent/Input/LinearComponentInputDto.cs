/*
 * Input DTOs for linear components. A shared base carries the placement plane, base curve and
 * serial number. The louver input fixes its object type and architecture discipline, and exposes
 * bottom height and height with attribute defaults of 50 and 900.
 */
using Peldatro.Common;
using Peldatro.Abstract;
using Rhino.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Output;
using System;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Room;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Input
{
    /// <summary>
    /// 线性构件
    /// </summary>
    [Serializable]
    public abstract class LinearComponentBaseInputDTO : ExtrudableSketchBaseInputDTO
    {
        public Plane Plane { get; set; }
        public Curve BaseCurve { get; set; }
        public string SerialNumber { get; set; }
    }

    /// <summary>
    /// 百叶
    /// </summary>
    [Serializable]
    public class LouversInputDTO : LinearComponentBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Louvers;
        public override string DisplayName { get { return "百叶"; } }
        public override Discipline Discipline => Discipline.Architecture;
        /// <summary>
        /// These properties have no initializer, so a freshly constructed louver holds 0 for both
        /// until they are set.
        /// </summary>
        [FieldAttribute(Label = "底标高", AllowInput = true, ReadOnly = false, DefaultValue = 50)]
        public override int BottomHeight { get; set; }
        [FieldAttribute(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = 900)]
        public override int Height { get; set; }
    }
}

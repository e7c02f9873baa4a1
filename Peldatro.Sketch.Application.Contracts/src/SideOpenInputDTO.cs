/*
 * Exposes a side-hung opening as an architecture sketch input with the same leaf, hinge axis,
 * direction and curve fields as SideOpenDTO. On copy, the base class's transform walk moves its
 * mark line and arrow curves.
 */
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public class SideOpenInputDTO : SketchBaseInputDto
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.SideOpen;
        public override string DisplayName => "平开开启";
        public override Discipline Discipline => Discipline.Architecture;
        public long OpeningFrameId { get; set; }
        public int OpenLeafIndex { get; set; }
        public List<Curve> MarkLine { get; set; }
        public int HingeAxisIndex { get; set; }
        public OpenDirection Direction { get; set; }
        public List<Curve> DirectionArrow { get; set; }
    }
}

/*
 * Carries one side-hung opening of an opening frame: which leaf and hinge axis it uses, its
 * opening direction, and the curves for its mark lines and direction arrow.
 */
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public class SideOpenDTO
    {
        public long Id { get; set; }
        public long OpeningFrameId { get; set; }
        public int OpenLeafIndex { get; set; }
        public List<Curve> MarkLine { get; set; }
        public int HingeAxisIndex { get; set; }
        public OpenDirection Direction { get; set; }
        public List<Curve> DirectionArrow { get; set; }
    }
}

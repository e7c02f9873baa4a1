/*
 * Holds the input of one sliding opening; when the base class moves or copies it, each curve in
 * MarkLine is transformed in place.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    /// <summary>
    /// Input form of one sliding opening, tied to its frame by OpeningFrameId.
    /// </summary>
    [Serializable]
    public class SlideOpenInputDTO : SketchBaseInputDto
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.SlideOpen;
        public override string DisplayName => "推拉开启";
        public override Discipline Discipline => Discipline.Architecture;
        /// <summary>
        /// A moved or copied opening keeps this frame Id, since the base transform changes only
        /// geometry values.
        /// </summary>
        public long OpeningFrameId { get; set; }
        public int OpenLeafIndex { get; set; }
        public List<Curve> MarkLine { get; set; }
        public OpenDirection Direction { get; set; }
    }
}

/*
 * Carries one sliding opening of an opening frame: the leaf it belongs to, its sliding direction,
 * and the curves drawn as its mark lines.
 */
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public class SlideOpenDTO
    {
        public long Id { get; set; }
        public long OpeningFrameId { get; set; }
        public int OpenLeafIndex { get; set; }
        public List<Curve> MarkLine { get; set; }
        public OpenDirection Direction { get; set; }
    }
}

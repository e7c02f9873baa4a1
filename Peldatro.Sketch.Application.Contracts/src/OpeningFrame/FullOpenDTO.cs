/*
 * Serializable record tying an opening-frame leaf, identified by OpeningFrameId and OpenLeafIndex,
 * to an Id and a list of mark-line curves.
 */
using System;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos.OpeningFrame
{
    [Serializable]
    public class FullOpenDTO
    {
      
        public long Id { get; set; }


        public long OpeningFrameId { get; set; }

        public long OpenLeafIndex { get; set; }

        public List<Rhino.Geometry.Curve> MarkLine { get; set; }
    }
}

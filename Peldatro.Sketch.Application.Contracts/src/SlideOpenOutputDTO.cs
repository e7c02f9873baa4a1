/*
 * Returns a sliding opening for display, linked to its frame by OpeningFrameId, and converts back
 * to a SlideOpenInputDTO through the mapper. Unlike the side-hung output, it has no hinge axis or
 * arrow.
 */
using System.Collections.Generic;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Common;
using Peldatro.Abstract;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class SlideOpenOutputDTO : ShapeOutputBaseDto
    {
        public virtual bool CanDrag => false;
        public long OpeningFrameId { get; set; }
        public int OpenLeafIndex { get; set; }
        public List<Curve> MarkLine { get; set; }
        public OpenDirection Direction { get; set; }

        public override IShapeInput GetShapeInput()
        {
            return this.PeldatroMapTo<SlideOpenInputDTO>();
        }
    }

}

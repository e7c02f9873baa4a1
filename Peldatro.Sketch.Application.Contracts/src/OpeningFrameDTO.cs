/*
 * Carries an opening frame's identity, floor and building, its original and split bodies and frame
 * width, with its side-hung and sliding openings held as lists of index numbers rather than nested
 * objects.
 */
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public class OpeningFrameDTO
    {

        public long Id { get; set; }

        public bool IsNew { get; set; }
        public PeldatroObjectType RefObjectType { get; set; }
        public long TypicalFloorId { get; set; }
        public long BuildingId { get; set; }
        public Brep OriginalBody { get; set; }
        public Brep SplitBody { get; set; }
        public int FrameWidth { get; set; }
        public List<int> SideOpenIndexes { get; set; }
        public List<int> SlideOpenIndexes { get; set; }
    }
}

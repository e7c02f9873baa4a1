/*
 * Shared output base for non-bearing walls, adding a unit load value and the Ids of related
 * cladding.
 */
using Peldatro.Abstract;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Solid.Application.Contracts.Dtos.Wall
{
    public abstract class SolidNoBearingWallBaseOutputDTO : SolidBaseOutputDto
    {
        public double UnitLoad { get; set; }
        public List<long> CladdingIds { get; set; }
    }
}

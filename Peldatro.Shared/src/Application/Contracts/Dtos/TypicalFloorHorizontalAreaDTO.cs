/*
 * Horizontal area of a typical floor: a centre point, integer length and width, a line stored as a
 * string, and per-unit sub-areas.
 */
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class TypicalFloorHorizontalAreaDTO
    {
        public long Id { get; set; }
        public Point3d Center { get; set; }
        public int Length { get; set; }
        public int Width { get; set; }
        public string Line { get; set; }
        public List<UnitTypicalFloorAreaDTO> UnitTypicalFloorAreas { get; set; }
    }
}

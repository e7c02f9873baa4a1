/*
 * One unit's area on a typical floor: unit number, centre point, and integer length and width.
 */
using Rhino.Geometry;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class UnitTypicalFloorAreaDTO
    {
        public int UnitNumber { get; set; }
        public Point3d Center { get; set; }
        public int Length { get; set; }
        public int Width { get; set; }
    }
}

using Peldatro.Abstract;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos
{
    /// <summary>
    /// Opening cut in a wall, tied to its frame and placed by Plane.
    /// </summary>
    public class SolidWallOpeningOutputDTO : SolidBaseOutputDto
    {
        public long SolidOpeningFrameId { get; set; }
        public Plane Plane { get; set; }

        /// <summary>
        /// Always returns null, as for the other openings: they give no shape input for editing.
        /// </summary>
        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

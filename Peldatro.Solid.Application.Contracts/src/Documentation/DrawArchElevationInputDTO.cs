/*
 * Request for drawing an architectural elevation: the typical floors to include, the camera
 * rectangle and the drawing scale.
 */
using System.Collections.Generic;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos.Documentation
{
    public class DrawArchElevationInputDTO
    {
        public List<long> TypicalFloorIds { get; set; }
        public Rectangle3d Camera { get; set; }
        public int Scale { get; set; }
    }
}

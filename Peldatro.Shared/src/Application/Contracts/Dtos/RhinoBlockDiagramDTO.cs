/*
 * Block diagram data keyed by DataId. It holds the integer width and height required by
 * IBlockDiagramData, a Rhino Plane and a list of segments.
 */
using Peldatro.Geometry;
using Peldatro.Shared.Application.Contracts.Interfaces;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    public class RhinoBlockDiagramDTO : IBlockDiagramData
    {
        public long DataId { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public Plane Plane { get; set; }
        public List<Segment> Segments { get; set; }
    }
}

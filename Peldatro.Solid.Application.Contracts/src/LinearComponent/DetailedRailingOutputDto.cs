/*
 * Output data for a detailed railing that maps its segments from world XY onto a given plane on
 * request; it offers no shape input.
 */
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Geometry;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Solid.Application.Contracts.Dtos.LinearComponent
{
    public class DetailedRailingOutputDto : SolidBaseOutputDto
    {
        /// <summary>
        /// Returns transformed deep clones, so Segments stays untouched, and a null Segments gives
        /// an empty list. For example, a plane at origin (500,0,0) with world axes shifts every
        /// segment 500 along X.
        /// </summary>
        public List<Segment> GetActualSegments(Plane plane)
        {
            var segments = new List<Segment>();
            var transform = Transform.PlaneToPlane(Plane.WorldXY, plane);
            Segments?.ForEach(segment =>
            {
                var copySeg = segment.DeepClone();//深拷贝，否则移动了原始的segment，从而导致Body的属性移动了
                copySeg.Geometry?.Transform(transform);
                segments.Add(copySeg);
            });
            return segments;
        }

        public override IShapeInput GetShapeInput()
        {
            return null;
        }
    }
}

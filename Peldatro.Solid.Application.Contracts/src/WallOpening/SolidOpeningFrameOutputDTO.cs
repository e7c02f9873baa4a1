/*
 * Output data for an opening frame that turns its stored segments into drawing segments for a
 * given plane and physical floor; it offers no shape input.
 */
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Geometry;
using Rhino.Geometry;
using Rhino.Geometry.Collections;

namespace Peldatro.Solid.Application.Contracts.Dtos.WallOpening
{
    public class SolidOpeningFrameOutputDTO : SolidBaseOutputDto
    {
        /// <summary>
        /// 构件的草图生成时直接忽略单位，这里实际使用时要加上单位
        /// </summary>
        /// <returns></returns>
        public List<Segment> GetOpeningFrameSegments(Plane plane, string physicalFloorName)
        {
            // A null Segments yields an empty list.
            var segments = new List<Segment>();
            Segments?.ForEach(segment =>
            {
                var copySeg = segment.DeepClone();//深拷贝，否则移动了原始的segment，从而导致Body的属性移动了
                // Layers is copied into a new array, so the edit below leaves the original
                // segment's layers alone.
                var effectiveLayers = copySeg.Layers.ToArray();
                // Layer slot 2 takes the physical floor name; a segment with fewer than three
                // layers throws IndexOutOfRangeException.
                effectiveLayers[2] = physicalFloorName;
                copySeg.Layers = effectiveLayers;
                // Geometry is moved from world XY onto the given plane; a null geometry is
                // skipped.
                copySeg.Geometry?.Transform(Transform.PlaneToPlane(Plane.WorldXY, plane));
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

/*
 * Carries the computed structure of one stair flight. Its contour is extruded along the flight
 * plane's X axis by Width, and its solid bounding boxes come from that extrusion lifted to the
 * bottom height. GetShapeInput maps it back to StructFlightInputDTO.
 */
using System.Collections.Generic;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Newtonsoft.Json;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Stair
{
    public class StructFlightOutputDTO : AccessoryBeamBaseOutputDTO
    {
        /// <summary>
        /// A Width of 0 yields the zero vector. Otherwise StructureType must be non-null, because
        /// Equals is called on it. For example, Width 1200 with an X axis of (1,0,0) gives (1200,
        /// 0, 0).
        /// </summary>
        public Vector3d GetExtrudeVector()
        {
            if (Width == 0) return new Vector3d();

            if (StructureType.Equals(FlightStructureType.ATcSlab.ToString()))
            {
                return Plane.XAxis * Width;
            }

            return Plane.XAxis * Width;
        }

        public override Curve ExtrudableContour => Contour;
        public override Vector3d ExtrusionVector => GetExtrudeVector();
        public string StructureType { get; set; }

        /// <summary>
        /// 开发软件接口的plane，不参与显示
        /// </summary>
        public Plane Plane { get; set; }
        /// <summary>
        /// 前端线到本框长度
        /// </summary>
        public int PreFlatLength { get; set; }
        /// <summary>
        /// 本框到后端线长度
        /// </summary>
        public int PostFlatLength { get; set; }
        /// <summary>
        /// 骨架线
        /// </summary>
        public Polyline SkeletonLine { get; set; }
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }

        public long StairId { get; set; }

        public override IShapeInput GetShapeInput()
        {
            return this.MapTo<StructFlightOutputDTO, StructFlightInputDTO>();
        }

        public override BoundingBox[] GetSolidBoudingBoxes(Transform transform)
        {
            var output = new List<BoundingBox>();
            var box1 = ExtrudableContour.GetBoundingBox(false);
            // Only the Max corner moves by the extrusion, so the box grows from the contour's box
            // toward the extrusion direction.
            var p2 = new Point3d(box1.Max);
            p2.Transform(Transform.Translation(ExtrusionVector));
            box1 = new BoundingBox(box1.Min, p2);
            // Lifts the box by BottomHeight minus DisplayHeight; values of 3000 and 0 raise it by
            // 3000.
            box1.Transform(Transform.Translation(Vector3d.ZAxis * (BottomHeight - DisplayHeight)));
            output.Add(box1);
            // BoundingBox is a struct, so the first entry keeps the untransformed box. A second
            // box is added for any transform unequal to the zero-valued default, and that includes
            // identity.
            if (transform != new Transform())
            {
                box1.Transform(transform);
                output.Add(box1);
            }
            return output.ToArray();
        }
    }

}

/*
 * Output counterpart of the beam accessory input: it turns the section profile and base curve into
 * the extrusion data. The profile is placed on a plane at the base curve's start and pushed along
 * the straight chord of the curve.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure
{
    [Serializable]
    public abstract class AccessoryBeamBaseOutputDTO : AccessoryStructureBaseOutputDTO
    {
        public SectionType Type { get; set; } = SectionType.SolidRectangle;

        public List<Curve> DisplayBorders { get; set; } = new List<Curve>();

        public virtual Curve BaseCurve { get; set; }

        public Curve LeftBorder { get; set; }

        public Curve RightBorder { get; set; }

        public IRodSection RodSection { get; set; }

        public string SectionTypeStr { get; set; }

        public string PolygonSectionName { get; set; }

        /// <summary>
        /// Uses the start-to-end chord, so a curved base curve is extruded along a straight vector.
        /// </summary>
        public override Vector3d ExtrusionVector => BaseCurve.PointAtEnd - BaseCurve.PointAtStart;

        public override Curve Rail => BaseCurve;

        public override Curve ExtrudableContour
        {
            get
            {
                Vector3d xAxis = Vector3d.ZAxis;

                Vector3d yAxis = xAxis;

                // With a base curve starting along +X, Z rotated by -90° about -X gives -Y. The
                // plane's X axis is then -Y and its Y axis is +Z, so the profile's local Y (its
                // height) stands vertical.
                yAxis.Rotate(-0.5 * Math.PI, -BaseCurve.TangentAtStart);

                Plane basePlane = new Plane(BaseCurve.PointAtStart, yAxis, xAxis);

                // 截面偏移到轴线位置
                Curve curve = RodSection.Profile.DuplicateCurve();

                // The duplicate is the one transformed, so the section's own profile stays in its
                // local plane.
                curve.Transform(Transform.PlaneToPlane(RodSection.Plane, basePlane));

                return curve;
            }
        }
    }
}

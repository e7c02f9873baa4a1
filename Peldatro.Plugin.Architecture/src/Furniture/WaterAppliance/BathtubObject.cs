/*
 * Draws a plan-view bathtub symbol from the input's Length and Width. An outer rectangle surrounds
 * an inner outline inset 60 from every edge, with straight top, bottom and left sides closed on
 * the right by an arc. Two concentric circles sit toward the left end. The curves replace the
 * input DTO's Body and move onto input.Plane when Id is nonzero. Build(IShapeInput) assigns the
 * input and reruns Build.
 */
using System;
using Peldatro.Abstract;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance
{
    public class BathtubObject : WaterApplianceBaseObject
    {
        public override string EnglishName => Enum.GetName(typeof(Abstract.Enum.PeldatroObjectType), Abstract.Enum.PeldatroObjectType.Bathtub);

        public override void Build()
        {
            // A null result from this cast, for a different DTO type, makes the next line throw
            // NullReferenceException.
            var input = Input as Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.BathtubInputDto;
            input.Body.Clear();
            var length = input.Length;
            var width = input.Width;
            var step = 60;
            // stepWidth is half the inner height. It sets how far the arc bulges right of the
            // straight edges and where the circles sit. For Width 700 it is 290.
            var stepWidth = (width - step * 2) / 2;
            var outerCircleRadius = 60;
            var innerCircleRadius = 40;

            var rectTub = new Rhino.Geometry.Rectangle3d(
                Rhino.Geometry.Plane.WorldXY,
                new Rhino.Geometry.Interval(-length / 2, length / 2),
                new Rhino.Geometry.Interval(0, width));

            // With Length 1700 and Width 700, this edge runs at y = 60 from x = -790 to 500, where
            // the arc begins.
            var leftStep = new Rhino.Geometry.LineCurve(new Rhino.Geometry.Point3d(-length / 2 + step, step, 0), new Rhino.Geometry.Point3d(length / 2 - step - stepWidth, step, 0));
            var rightStep = new Rhino.Geometry.LineCurve(new Rhino.Geometry.Point3d(-length / 2 + step, width - step, 0), new Rhino.Geometry.Point3d(length / 2 - step - stepWidth, width - step, 0));
            // Closes the inner outline on the left at x = -Length/2 + 60.
            var leftVerticalLine = new Rhino.Geometry.LineCurve(new Rhino.Geometry.Point3d(-length / 2 + step, width - step, 0), new Rhino.Geometry.Point3d(-length / 2 + step, step, 0));
            // The arc passes through three points: the ends of both straight edges, and the inset
            // right side at y = (Width - 120) / 2 + 60. For Width 700 that is y = 350.
            var arc = new Rhino.Geometry.Arc(new Rhino.Geometry.Point3d(length / 2 - step - stepWidth, step, 0), new Rhino.Geometry.Point3d(length / 2 - step, (width - 2 * step) / 2 + step, 0), new Rhino.Geometry.Point3d(length / 2 - step - stepWidth, width - step, 0));

            var outerCircle = new Rhino.Geometry.Circle(outerCircleRadius);
            var innerCircle = new Rhino.Geometry.Circle(innerCircleRadius);
            // Both circles share the centre (-Length/2 + 60 + stepWidth/2, Width/2). For 1700 by
            // 700 that is (-645, 350), midway between the left side and the arc's ends.
            var translate = new Rhino.Geometry.Vector3d(-length / 2 + step + stepWidth / 2, (width - 2 * step) / 2 + step, 0);
            outerCircle.Translate(translate);
            innerCircle.Translate(translate);
            var outerArcCurve = new Rhino.Geometry.ArcCurve(outerCircle);
            var arcCurve = new Rhino.Geometry.ArcCurve(arc);
            var innerArcCurve = new Rhino.Geometry.ArcCurve(innerCircle);

            input.Body.Add(rectTub.ToNurbsCurve());
            input.Body.Add(leftStep);
            input.Body.Add(rightStep);
            input.Body.Add(leftVerticalLine);
            input.Body.Add(outerArcCurve);
            input.Body.Add(arcCurve);
            input.Body.Add(innerArcCurve);
            AddGripHelperLine();
            // _width takes Length.
            _width = length;

            // Id 0 leaves the curves at the origin in world XY. Any other Id maps them onto
            // input.Plane.
            if (input.Id != 0)
            {
                foreach (var cur in input.Body)
                {
                    cur.Transform(Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, input.Plane));
                }
            }
        }

        public override void Build(IShapeInput input)
        {
            Input = input;
            Build();
        }

        public override IShapeInput Input { get; set; } = new Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.BathtubInputDto();
    }
}

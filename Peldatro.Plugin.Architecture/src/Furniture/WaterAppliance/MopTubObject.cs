/*
 * Draws a mop sink symbol in plan. A Length by Width basin has a 30-thick rim, two
 * corner-to-corner diagonals, and a drain drawn as two concentric circles. Everything is centred
 * on x = 0 with the near edge on y = 0. The curves replace the input DTO's Body and move onto
 * input.Plane when Id is nonzero.
 */
using System;
using Peldatro.Abstract;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance
{
    public class MopTubObject : WaterApplianceBaseObject
    {
        public override string EnglishName => Enum.GetName(typeof(Abstract.Enum.PeldatroObjectType), Abstract.Enum.PeldatroObjectType.MopTub);

        public override void Build()
        {
            // If Input holds another DTO type, this cast yields null and the next line throws
            // NullReferenceException.
            var input = Input as Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.MopTubInputDto;
            input.Body.Clear();
            var length = input.Length;
            var width = input.Width;
            var thickness = 30;
            var outerRadius = 50;
            var innerRadius = 40;

            var outerCircle = new Rhino.Geometry.Circle(outerRadius);
            var innerCircle = new Rhino.Geometry.Circle(innerRadius);
            // The circles go to (0, Width/2), the rectangle's centre, where the two diagonals also
            // cross. For Width 500 that is (0, 250).
            var translate = new Rhino.Geometry.Vector3d(0, width / 2, 0);

            outerCircle.Translate(translate);
            innerCircle.Translate(translate);
            var outerArcCurve = new Rhino.Geometry.ArcCurve(outerCircle);
            var innerArcCurve = new Rhino.Geometry.ArcCurve(innerCircle);

            var outer = new Rhino.Geometry.Rectangle3d(
                Rhino.Geometry.Plane.WorldXY,
                new Rhino.Geometry.Interval(-length / 2, length / 2),
                new Rhino.Geometry.Interval(0, width));
            // Inner edge of the rim, inset by thickness on all four sides. For 600 by 500 it spans
            // x from -270 to 270 and y from 30 to 470.
            var inner = new Rhino.Geometry.Rectangle3d(
                Rhino.Geometry.Plane.WorldXY,
                new Rhino.Geometry.Interval(-length / 2 + thickness, length / 2 - thickness),
                new Rhino.Geometry.Interval(thickness, width - thickness));
            // The diagonals join the outer corners, so they cross the rim as well as the basin.
            var lineDiagonal1 = new Rhino.Geometry.LineCurve(
                new Rhino.Geometry.Point3d(-length / 2, 0, 0),
                new Rhino.Geometry.Point3d(length / 2, width, 0)
                );
            var lineDiagonal2 = new Rhino.Geometry.LineCurve(
                new Rhino.Geometry.Point3d(length / 2, 0, 0),
                new Rhino.Geometry.Point3d(-length / 2, width, 0)
                );

            input.Body.Add(outer.ToNurbsCurve());
            input.Body.Add(inner.ToNurbsCurve());
            input.Body.Add(lineDiagonal1);
            input.Body.Add(lineDiagonal2);
            input.Body.Add(outerArcCurve);
            input.Body.Add(innerArcCurve);

            // _width takes Length.
            _width = length;
            AddGripHelperLine();

            // Id 0 keeps the shape at the origin. Any other Id maps it onto input.Plane.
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

        public override IShapeInput Input { get; set; } = new Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.MopTubInputDto();
    }
}

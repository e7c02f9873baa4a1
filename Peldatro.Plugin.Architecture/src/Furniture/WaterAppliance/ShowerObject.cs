/*
 * Draws a fixed-size shower symbol from constants only: a 150 by 50 rectangle at the origin, a
 * line up the y axis to 200, and a circle of radius 75 beyond it. The curves replace the input
 * DTO's Body and move onto input.Plane when Id is nonzero.
 */
using System;
using Peldatro.Abstract;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance
{
    public class ShowerObject : WaterApplianceBaseObject
    {
        public override string EnglishName => Enum.GetName(typeof(Abstract.Enum.PeldatroObjectType), Abstract.Enum.PeldatroObjectType.Shower);

        public override void Build()
        {
            Clear();

            var input = Input as Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.ShowerInputDto;
            input.Body.Clear();

            var length = 200;
            var width = 150;
            var height = 50;
            var circleRadius = 75;

            // width gives the rectangle's x span (±75) and height its y span (0 to 50). length is
            // only the line's reach.
            var rect = new Rhino.Geometry.Rectangle3d(
                Rhino.Geometry.Plane.WorldXY,
                new Rhino.Geometry.Interval(-width / 2, width / 2),
                new Rhino.Geometry.Interval(0, height));

            var line = new Rhino.Geometry.LineCurve(new Rhino.Geometry.Point3d(0, 0, 0), new Rhino.Geometry.Point3d(0, length, 0));
            var circle = new Rhino.Geometry.Circle(circleRadius);
            // Moving the centre to y = 200 + 75 = 275 makes the circle touch the end of the line.
            circle.Translate(Rhino.Geometry.Plane.WorldXY.YAxis * (length + circleRadius));

            input.Body.Add(rect.ToNurbsCurve());
            input.Body.Add(line);
            input.Body.Add(circle.ToNurbsCurve());

            AddGripHelperLine();

            // _width is 0 here, not one of the shape's dimensions.
            _width = 0;

            // Id 0 leaves the symbol at the origin. Any other Id maps it onto input.Plane.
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

        public override IShapeInput Input { get; set; } = new Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.ShowerInputDto();
    }
}

/*
 * Draws a floor drain symbol: a Length by Width rectangle starting at y = 0, with a circle of the
 * input's Diameter at its centre. The curves replace the input DTO's Body and move onto
 * input.Plane when Id is nonzero.
 */
using System;
using Peldatro.Abstract;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance
{
    public class FloorDrainObject : WaterApplianceBaseObject
    {
        public override string EnglishName => Enum.GetName(typeof(Abstract.Enum.PeldatroObjectType), Abstract.Enum.PeldatroObjectType.FloorDrain);

        public override void Build()
        {
            var input = Input as Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.FloorDrainInputDto;
            input.Body.Clear();
            var length = input.Length;
            var width = input.Width;
            var diameter = input.Diameter;

            var rect = new Rhino.Geometry.Rectangle3d(
                Rhino.Geometry.Plane.WorldXY,
                new Rhino.Geometry.Interval(-length / 2, length / 2),
                new Rhino.Geometry.Interval(0, width));
            // Dividing by 2.0 keeps the half, so a whole-number diameter such as 75 gives radius
            // 37.5.
            var circle = new Rhino.Geometry.Circle(diameter / 2.0);
            // Moves the circle to (0, Width/2), the rectangle's centre.
            var translate = new Rhino.Geometry.Vector3d(0, width / 2, 0);
            circle.Translate(translate);
            var circleCure = new Rhino.Geometry.ArcCurve(circle);

            input.Body.Add(rect.ToNurbsCurve());
            input.Body.Add(circleCure);
            AddGripHelperLine();
            // Here _width takes Width, not Length.
            _width = width;

            // Id 0 leaves the curves at the origin. Any other Id maps them onto input.Plane.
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

        public override IShapeInput Input { get; set; } = new Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.FloorDrainInputDto();
    }
}

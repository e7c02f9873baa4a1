/*
 * Draws a fixed-size toilet symbol from constants, ignoring the input's dimensions and using only
 * its Body, Id and Plane. The outline is a 400 by 200 rectangle at the origin with two side lines
 * rising from its top corners to y = 600. A curved cap closes them. The curves go into the input
 * DTO's Body and move onto input.Plane when Id is nonzero.
 */
using System;
using Peldatro.Abstract;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance
{
    public class ClosetoolObject : WaterApplianceBaseObject
    {
        public override string EnglishName => Enum.GetName(typeof(Abstract.Enum.PeldatroObjectType), Abstract.Enum.PeldatroObjectType.Closetool);

        public override void Build()
        {
            Clear();

            var input = Input as Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.Toilet.ClosetoolInputDto;
            input.Body.Clear();

            var length = 400;
            var width = 200;
            var radius = 600;

            var left = new Rhino.Geometry.Rectangle3d(
                Rhino.Geometry.Plane.WorldXY,
                new Rhino.Geometry.Interval(-length / 2, length / 2),
                new Rhino.Geometry.Interval(0, width));

            var leftTop = new Rhino.Geometry.LineCurve(new Rhino.Geometry.Point3d(-length / 2, width, 0), new Rhino.Geometry.Point3d(-length / 2, radius, 0));
            var rightTop = new Rhino.Geometry.LineCurve(new Rhino.Geometry.Point3d(length / 2, width, 0), new Rhino.Geometry.Point3d(length / 2, radius, 0));

            // The points (-200, 600), (0, 800) and (200, 600) lie on a circle of radius 200
            // centred at (0, 600), so the cap is a half circle. The last two arguments give the
            // curve the domain 0 to 1.
            var top = new Rhino.Geometry.ArcCurve(
                new Rhino.Geometry.Arc(
                    new Rhino.Geometry.Point3d(-length / 2, radius, 0),
                    new Rhino.Geometry.Point3d(0, radius + 200, 0),
                    new Rhino.Geometry.Point3d(length / 2, radius, 0)
                    ),
                0,
                1);

            input.Body.Add(left.ToNurbsCurve());
            input.Body.Add(leftTop);
            input.Body.Add(rightTop);
            input.Body.Add(top);

            AddGripHelperLine();

            _previewGeometries.Clear();

            // _width takes the fixed length 400.
            _width = length;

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

        public override IShapeInput Input { get; set; } = new Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.Toilet.ClosetoolInputDto();
    }
}

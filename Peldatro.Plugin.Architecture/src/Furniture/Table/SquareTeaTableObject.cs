/*
 * Draws the plan outline of a tea table. The outer rectangle is Length wide, centred on x=0, and
 * runs from y=0 to y=Width. An inner rectangle is inset 30 on every side. Four circles of radius
 * 25 sit 85 units (30 plus 55) in from each outer edge. For example, Length 1200 and Width 600 put
 * the circle centres at x=±515 and y=85 and 515. The body moves into input.Plane only when Id is
 * non-zero.
 */
using Rhino.Geometry;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture.Table;


namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.Table
{
    public class SquareTeaTableObject : FurnitureBaseObject
    {
        public override string EnglishName => PeldatroObjectType.SquareTeaTable.ToString();

        public override void Build()
        {
            //清理Body, 防止重复添加

            Clear();

            var width = 30;
            var eachWidth = 55;
            var circleD = 25;
            var input = Input as SquareTeaTableInputDto;
            input.Body.Clear();

            var length = input.Length;
            var height = input.Width;

            var base_rectangle = new Rectangle3d(Rhino.Geometry.Plane.WorldXY,
                new Interval(length / 2, -length / 2), new Interval(height, 0));
            var inner_rectangle = new Rectangle3d(Rhino.Geometry.Plane.WorldXY,
                new Interval(length / 2 - width, -length / 2 + width),
                new Interval(height - width, width));

            
            // -(-width - eachWidth) evaluates to 85, so circles A and B sit 85 above the y=0 edge.
            // circleD is passed as the radius.
            var circleA = new Circle(new Point3d(-(length / 2 - width - eachWidth), -(-width - eachWidth),
                0), circleD);
            var circleB = new Circle(new Point3d(length / 2 - width - eachWidth, -(-width - eachWidth),
                0), circleD);
            var circleC = new Circle(new Point3d(length / 2 - width - eachWidth, height - width - eachWidth,
                0), circleD);
            var circleD1 = new Circle(new Point3d(-(length / 2 - width - eachWidth),
                height - width - eachWidth,
                0), circleD);

            
            input.Body.Add(base_rectangle.ToNurbsCurve());
            input.Body.Add(inner_rectangle.ToNurbsCurve());
            input.Body.Add(circleA.ToNurbsCurve());
            input.Body.Add(circleB.ToNurbsCurve());
            input.Body.Add(circleC.ToNurbsCurve());
            input.Body.Add(circleD1.ToNurbsCurve());
            // Grip helper lines are added after _width is set to the length.
            _width = length;

           AddGripHelperLine();
            // Same placement rule as the square table: with Id 0 the outline stays in world XY.
            if (input.Id != 0)
            {
                foreach (var body in input.Body)
                {
                    body.Transform(Transform.PlaneToPlane(Plane.WorldXY, input.Plane));
                }
            }
        }

        public override IShapeInput Input { get; set; } = new SquareTeaTableInputDto();

        public override void Build(IShapeInput input)
        {
            Input = input;
            Build();
        }
    }
}

/*
 * Draws a refrigerator in plan as Body curves: three stacked bands across the depth, an X over the
 * main band, and a small rectangle past the far edge. The band depths are fixed at 20 and 50. The
 * main band takes whatever Width is left. Body is cleared first. After the grip helper line is
 * added, the curves are moved from world XY onto the DTO plane only when the Id is nonzero.
 */
using Rhino.Geometry;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture;

#pragma warning disable CS8602 // 解引用可能出现空引用。
#pragma warning disable CS8604 // 引用类型参数可能为 null。
namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture
{
    public class RefrigeratorObject : FurnitureBaseObject
    {
        public override IShapeInput Input { get; set; } = new RefrigeratorInputDto();
        public override string EnglishName => System.Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.Refrigerator);

        public override void Build()
        {
            Clear();
            var dto = Input as RefrigeratorInputDto;
            dto.Body.Clear();
            var length = dto.Length;
            var width = dto.Width;
            var downLineToBack = 20;
            var downPartWidth = 50;
            // Example: width 700 gives a middleWidth of 630, so the bands run 0..630, 630..650 and
            // 650..700.
            var middleWidth = width - downLineToBack - downPartWidth;
            var upLine = 20;
            var sideWidth = 60;
            var handWidth = 50;
            var delta = 15;
            var mainBody = new Rectangle3d(Plane.WorldXY, new Interval(-length / 2, length / 2),
                new Interval(0, middleWidth));
            // This band is inset by delta = 15 at both ends in x.
            var deltaScreen = new Rectangle3d(Plane.WorldXY, new Interval(-(length/2-delta), length/2-delta), new Interval(middleWidth, middleWidth + downLineToBack));
            var backStrip = new Rectangle3d(Plane.WorldXY, new Interval(-length / 2, length / 2), new Interval(middleWidth + downLineToBack, middleWidth + downLineToBack + downPartWidth));
            // This rectangle lies beyond the full width, at y width..width+20. It spans x from
            // length/2-110 to length/2-50, so it sits 50 in from the +x end.
            var leftSide = new Rectangle3d(Plane.WorldXY, new Interval(length/2-sideWidth-handWidth, length/2-handWidth),
                new Interval(width, width+upLine));
            // forward and back are the two diagonals of mainBody and together draw an X across it.
            var forward = new LineCurve(new Point3d(-length/2, middleWidth, 0),
                new Point3d(length/2, 0, 0));
            var back = new LineCurve(new Point3d(-length/2, 0, 0),
                new Point3d(length/2, middleWidth, 0));

            dto.Body.Add(mainBody.ToNurbsCurve());
            dto.Body.Add(deltaScreen.ToNurbsCurve());
            dto.Body.Add(backStrip.ToNurbsCurve());
            dto.Body.Add(leftSide.ToNurbsCurve());
            dto.Body.Add(forward);
            dto.Body.Add(back);
            _width = length;
            AddGripHelperLine();

            if (dto.Id != 0)
            {
                foreach (var curve in dto.Body)
                {
                    curve.Transform(Transform.PlaneToPlane(Plane.WorldXY, dto.Plane));
                }
            }
        }

        public override void Build(IShapeInput input)
        {
            Input = input;
            Build();
        }
    }
}
#pragma warning restore CS8602 // 解引用可能出现空引用。
#pragma warning restore CS8604 // 引用类型参数可能为 null。

/*
 * Draws a bedside table symbol: an outer Length by Width rectangle, an inner rectangle inset by 30
 * on every side, and two concentric circles of radius 100 and 70 at its centre. All of these are
 * rebuilt into the input's Body on each Build and moved from WorldXY onto the input's plane when
 * the Id is nonzero.
 */
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture
{
    /// <summary>
    /// 床头柜
    /// </summary>
    public class BedsideTableObject : FurnitureBaseObject
    {
        public override string EnglishName => Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.BedsideTable);
        public override IShapeInput Input { get; set; } = new BedsideTableInputDto();

        public override void Build()
        {
            Clear();
            BedsideTableInputDto input = Input as BedsideTableInputDto;
            input.Body.Clear();
            int width = input.Width, length = input.Length;
            int line = 15;
            int thickness = 30;
            int r1 = 100;
            // Reversed intervals give the same rectangle as ascending ones: x from -length/2 to
            // length/2, y from 0 to width. For length 500 and width 400 the inner rectangle spans
            // x ±220 and y 30 to 370.
            var rectUpOut = new Rectangle3d(Plane.WorldXY, new Interval(length / 2, -length / 2), new Interval(width, 0));
            var rectLowIn = new Rectangle3d(Plane.WorldXY, new Interval(length / 2 - 2 * line, -length / 2 + 2 * line), new Interval(2 * line, width - 2 * line));
            var c1 = new Circle(r1);
            var c2 = new Circle(r1 - thickness);
            // The circles start at the world origin, so this shift centres them on the body; their
            // radii stay fixed whatever the size.
            var transV = new Vector3d(0, width / 2, 0);
            c1.Translate(transV);
            c2.Translate(transV);
            input.Body.Add(rectUpOut.ToNurbsCurve());
            input.Body.Add(rectLowIn.ToNurbsCurve());
            input.Body.Add(c1.ToNurbsCurve());
            input.Body.Add(c2.ToNurbsCurve());
            AddGripHelperLine();
            // _width takes the X extent, which here is Length.
            _width = length;
            if (input.Id != 0)
            {
                foreach (var item in input.Body)
                {
                    item.Transform(Transform.PlaneToPlane(Plane.WorldXY, input.Plane));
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

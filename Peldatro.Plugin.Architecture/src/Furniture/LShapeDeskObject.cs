/*
 * Draws an L-shaped desk in plan: a main rectangle centred on x = 0 and extending from y = 0 to
 * Width. An optional side rectangle is added at its -x end, followed by a fixed 500 by 550
 * rectangle with a closing line beyond the far edge. All curves go into the DTO's Body, which is
 * cleared first. They are moved from world XY onto the DTO plane only when the Id is nonzero.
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
    public class LShapeDeskObject : FurnitureBaseObject
    {
        public override IShapeInput Input { get; set; } = new LShapeDeskInputDto();
        public override string EnglishName => System.Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.LShapeDesk);

        public override void Build()
        {
            Clear();
            var dto = Input as LShapeDeskInputDto;
            dto.Body.Clear();
            var length = dto.Length;
            var width = dto.Width;
            var sidePartWidth = dto.SidePartWidth;
            var sidePartLength = dto.SidePartLength;
            // Fixed sizes of the part beyond the desk: 550 deep, 500 wide and set 100 past the
            // desk's far edge.
            var downPartLength = 550;
            var downPartWidth = 500;
            var middleDistance = 100;
            var body = new Rectangle3d(Plane.WorldXY, new Interval(-length / 2, length / 2),
                new Interval(0, width));
            if (sidePartWidth > 0 && sidePartLength > 0)
            {
                // The side rectangle spans x from -length/2 to -length/2 + sidePartWidth and y
                // from width to width + sidePartLength.
                var side = new Rectangle3d(Plane.WorldXY,  new Interval(-length / 2,  -(length / 2 - sidePartWidth)), new Interval(width, width + sidePartLength));
                dto.Body.Add(side.ToNurbsCurve());
            }
            else if(sidePartLength==0)
            {
                // With no side length, the later part is centred on x = 0.
                sidePartWidth = 0;
            }
            // The rectangle is centred on x = sidePartWidth / 2. Example: sidePartWidth 600 gives
            // x 50..550, and width 600 gives y 700..1250.
            var down = new Rectangle3d(Plane.WorldXY, new Interval((sidePartWidth-downPartWidth)/2, (sidePartWidth + downPartWidth) / 2),
                new Interval(width+middleDistance, width + middleDistance + downPartLength));
            // This line retraces the far edge of the down rectangle at y = width + 650.
            var downLine = new LineCurve(new  Point3d((sidePartWidth - downPartWidth) / 2, width + middleDistance+downPartLength, 0),
                new  Point3d((sidePartWidth + downPartWidth) / 2, width + middleDistance+downPartLength, 0));
            dto.Body.Add(body.ToNurbsCurve());
            dto.Body.Add(down.ToNurbsCurve());
            dto.Body.Add(downLine);
            AddGripHelperLine();
            _width = length;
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

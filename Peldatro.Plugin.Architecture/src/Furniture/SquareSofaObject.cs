using System.Collections.Generic;
using Rhino.Geometry;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture;
using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input.Furniture;

#pragma warning disable CS8602 // 解引用可能出现空引用。
#pragma warning disable CS8604 // 引用类型参数可能为 null。
namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture
{
    public class SquareSofaObject : FurnitureBaseObject
    {
        public override IShapeInput Input { get; set; } = new SquareSofaInputDto();
        public override string EnglishName => System.Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.SquareSofa);

        public override void Build()
        {
            Clear();
            var dto = Input as SquareSofaInputDto;
            dto.Body.Clear();
            var length = dto.Length;
            var width = dto.Width;
            var seatsCount = dto.SeatsCount;
            var downWidth = 100;
            var middleWidth = 80;
            var upWidth = 90;
            // The cast forces floating-point division. Example: length 2000 and 3 seats give (2000
            // - 200) / 3 = 600 per seat.
            double subLength = (length-downWidth*2)/(double)seatsCount;
            var outLine = new Rectangle3d(Plane.WorldXY, new Interval(-length / 2, length / 2), new Interval(0,width));
            // The path starts at the far edge y = width inside the left arm, runs to y = 80 and
            // across, then returns to width inside the right arm.
            var middleLine = new Polyline(new List<Point3d>()
            {
                new(-(length/2-downWidth),width,0),new(-(length/2-downWidth),middleWidth,0),new (length/2-downWidth,middleWidth,0),new (length/2-downWidth,width,0),
            });
            var upLine = new LineCurve(new Point3d(-(length/2-downWidth), middleWidth+upWidth,0), new Point3d(length/2-downWidth, middleWidth + upWidth, 0));
            if (seatsCount>1)
            {
                // There are seatsCount - 1 dividers, running from the seat front line at y = 170
                // to width. With 2000 and 3 seats they fall at x = -300 and x = 300.
                for (int i = 1; i < seatsCount; i++)
                {
                    var subStartX = -length / 2 + downWidth + subLength * i;
                    var subStartY = middleWidth + upWidth;
                    var subEndY = width;
                    var subLine = new LineCurve(new Point3d(subStartX, subStartY, 0), new Point3d(subStartX, subEndY, 0));
                    dto.Body.Add(subLine);
                }
            }
            dto.Body.Add(outLine.ToNurbsCurve());
            dto.Body.Add(middleLine.ToNurbsCurve());
            dto.Body.Add(upLine);
            AddGripHelperLine();
            _width = length;

            // Only shapes with a nonzero Id are mapped from world XY onto dto.Plane.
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

using Peldatro.Sketch.Application.Contracts.Dtos.Implement.Input;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture
{
    /// <summary>
    /// 柜子
    /// </summary>
    public class CabinetObject : FurnitureBaseObject
    {
        public override string EnglishName => Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.Cabinet);
        public override IShapeInput Input { get; set; } = new CabinetInputDto();
         
        public override void Build()
        {
            Clear();
            CabinetInputDto input = Input as CabinetInputDto;
            input.Body.Clear();
            int length = input.Length,width= input.Width;
            int lineWidth = 20;
            var bodyRect = new Rectangle3d(Plane.WorldXY, new Interval(-length / 2, length / 2), new Interval(0, width));
            input.Body.Add(bodyRect.ToNurbsCurve());
            var lineBottom = new LineCurve(new Point3d(-length / 2, lineWidth, 0), new Point3d(length / 2, lineWidth, 0));
            // The two diagonals join opposite corners of the area between the base line and the
            // top edge; for length 1000 and width 600 they cross at (0, 310).
            var lineMiddle = new LineCurve(new Point3d(-length / 2, lineWidth, 0), new Point3d(length / 2, width, 0));
            var lineThorn = new LineCurve(new Point3d(-length / 2, width, 0), new Point3d(length / 2, lineWidth, 0));
            input.Body.Add(lineBottom);
            input.Body.Add(lineMiddle);
            input.Body.Add(lineThorn);
            AddGripHelperLine();
            // _width records Length, the X extent of the rectangle.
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

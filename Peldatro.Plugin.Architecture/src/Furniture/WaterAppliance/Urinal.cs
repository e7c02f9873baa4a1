/*
 * Draws a wall-hung urinal in plan: a 450×205 back rectangle on the origin, an outer and inner
 * front arc forming a bowl rim 26 thick, and a small semicircle on the wall edge. All of these are
 * moved onto the input plane when Id is non-zero.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.Toilet;
using Rhino.Geometry;
using Serilog;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance
{
    /// <summary> 小便器 </summary>
    public class Urinal : WaterApplianceBaseObject
    {
        public override IShapeInput Input { get; set; } = new UrinalInputDto();
        public override string EnglishName => PeldatroObjectType.Urinal.ToString();

        public override void Build()
        {
            Clear();
            var input = Input as UrinalInputDto;
            input.Body.Clear();
            var length = 450;
            var height = 205;
            var thickness = 26; // 壁厚 确保 thickness 小于 1/2 的 length
            var deep = 50;
            
            // Rectangle X −225..225, Y 0..205; its top edge carries the endpoints of both rim
            // arcs.
            var rec = new Rectangle3d(Plane.WorldXY, new Interval(-length / 2, length / 2),
                new Interval(0, height));
            // The outer rim runs from (−185,205) through (0,375) to (185,205).
            var arc1 = new Arc(new Point3d(-length / 2 + 40, height, 0), new Point3d(0, height + 170, 0),
                new Point3d(length / 2 - 40, height, 0));
            // The inner rim is pulled in by the thickness at each end and at the apex: (−159,205),
            // (0,349), (159,205).
            var arc2 = new Arc(new Point3d(-length / 2 + 40 + thickness, height, 0),
                new Point3d(0, height + 170 - thickness, 0), new Point3d(length / 2 - 40 - thickness, height, 0));
            // A semicircle of radius 25 centred on the origin, bulging into the rectangle.
            var arc3 = new Arc(new Point3d(25, 0, 0), new Point3d(0, 25, 0), new Point3d(-25, 0, 0));
            var circle = new Circle(deep);
            circle.Translate(Plane.WorldXY.YAxis * 100);
            var arcCurve1 = new ArcCurve(arc1);
            var arcCurve2 = new ArcCurve(arc2);
            var arcCurve3 = new ArcCurve(arc3);
            input.Body.Add(rec.ToNurbsCurve());
            input.Body.Add(arcCurve1);
            input.Body.Add(arcCurve2);
            input.Body.Add(arcCurve3);
            _width = length;
            AddGripHelperLine();
            if (input.Id != 0)
            {
                foreach (var curve in input.Body)
                {
                    curve.Transform(Transform.PlaneToPlane(Plane.WorldXY, input.Plane));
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

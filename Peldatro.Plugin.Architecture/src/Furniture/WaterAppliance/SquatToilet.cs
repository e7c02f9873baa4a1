/*
 * Draws a squat toilet in plan as a 250-wide, 500-deep rounded slot with a drain circle, and moves
 * it onto the input plane when Id is non-zero; Build(IShapeInput) swaps in new input and rebuilds.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance.Toilet;
using Rhino.Geometry;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance
{
    /// <summary> 蹲厕 </summary>
    public class SquatToilet : WaterApplianceBaseObject
    {
        public override IShapeInput Input { get; set; } = new SquatToiletInputDto();
        public override string EnglishName => PeldatroObjectType.SquatToilet.ToString();

        public override void Build()
        {
            Clear();
            var input = Input as SquatToiletInputDto;
            input.Body.Clear();
            var drainDis = input.DrainDistanceFromWall;
            var length = 250;
            var height = 500;
            var redius = 50;
            //蹲厕需要500深度包含水封高度
            var dis = height - length;
            // The arc bulge equals half the width, so with width 250 both ends are semicircles of
            // radius 125.
            var ortherlength = length / 2;
            var pl1 = new Point3d(-length / 2, drainDis, 0);
            var pl2 = new Point3d(length / 2, drainDis, 0);
            // The front apex at drain − 125 and the back apex (pl6) at drain + 375 give the full
            // 500 depth.
            var pl3 = new Point3d(0, -ortherlength + drainDis, 0);
            var pl4 = new Point3d(-length / 2, dis + drainDis, 0);
            var pl5 = new Point3d(length / 2, dis + drainDis, 0);
            var pl6 = new Point3d(0, dis + ortherlength + drainDis, 0);
            var line1 = new LineCurve(pl1, pl4);
            var line2 = new LineCurve(pl2, pl5);
            // The drain circle of radius 50 sits at the centre of the front semicircle.
            var circle = new Circle(new Point3d(0, drainDis, 0), redius);
            var arc1 = new Arc(pl1, pl3, pl2);
            var arc2 = new Arc(pl4, pl6, pl5);
            var circleCurve = new ArcCurve(circle);
            // Domain 0..1 reparameterises each arc curve.
            var arc1Curve = new ArcCurve(arc1, 0, 1);
            var arc2Curve = new ArcCurve(arc2, 0, 1);
            input.Body.Add(line1);
            input.Body.Add(line2);
            input.Body.Add(circleCurve);
            input.Body.Add(arc1Curve);
            input.Body.Add(arc2Curve);
            AddGripHelperLine();
            _width = length;
            // With Id 0 the curves stay in the local frame.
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

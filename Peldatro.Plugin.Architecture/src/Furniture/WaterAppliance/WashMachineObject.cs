/*
 * Draws a washing machine in plan from the input length and width. The drawing holds the outer
 * footprint, an inset control-panel rectangle and two round basins in the front strip, and it is
 * moved onto the input plane when Id is non-zero.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance;
using Rhino.Geometry;
using Serilog;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance
{
    /// <summary> 洗衣机 </summary>
    public class WashMachineObject : WaterApplianceBaseObject
    {
        public override IShapeInput Input { get; set; } = new WashingMachineInputDto();

        public override string EnglishName => PeldatroObjectType.WashingMachine.ToString();

        public override void Build()
        {
            var input = Input as WashingMachineInputDto;
            input.Body.Clear();
            var shapeLength = input.Length;
            var shapeWidth = input.Width;
            var offsetDis = 30;
            var controlPanelOffsetDis = 70;
            var washingBasinRadius = 25; //洗衣盆
            var dosingBasinRadius = 15; //洗衣盒

            var washingBasin = new Circle(washingBasinRadius);
            var dosingBasin = new Circle(dosingBasinRadius);
            // Circle centres sit 60 in from each side and 40 from the Y=0 edge. Length 600 gives
            // (−240,40) and (240,40), and the radius-25 basin reaches Y 65, inside the 70 strip in
            // front of the panel.
            var washingBasinP = new Vector3d(-shapeLength / 2 + 60, 40, 0);
            var dosingBasinP = new Vector3d(shapeLength / 2 - 60, 40, 0);
            washingBasin.Translate(washingBasinP);
            dosingBasin.Translate(dosingBasinP);
            var washingBasinCurve = new ArcCurve(washingBasin);
            var dosingBasinCurve = new ArcCurve(dosingBasin);
            var facadeRec = new Rectangle3d(Plane.WorldXY, new Interval(-shapeLength / 2, shapeLength / 2),
                new Interval(0, shapeWidth));
            // The panel is inset 30 from the sides and the far edge but 70 from Y=0, leaving a
            // front strip for the basins; width 600 gives Y 70..570.
            var controlPanelRec = new Rectangle3d(Plane.WorldXY,
                new Interval(-shapeLength / 2 + offsetDis, shapeLength / 2 - offsetDis),
                new Interval(controlPanelOffsetDis, shapeWidth - offsetDis));
            input.Body.Add(facadeRec.ToNurbsCurve());
            input.Body.Add(controlPanelRec.ToNurbsCurve());
            input.Body.Add(washingBasinCurve);
            input.Body.Add(dosingBasinCurve);
            // Stores the length as _width, as the other appliances here do.
            _width = shapeLength;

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

/*
 * Draws a washstand in plan: a countertop rectangle and a row of stadium-shaped basins spread with
 * equal gaps along its length. One basin template is built at the origin and cloned onto a plane
 * per basin. Each plane is set back from the front by a depth derived from the countertop width.
 * The whole body then moves onto the input plane when Id is non-zero.
 */
using System.Collections.Generic;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance;
using Rhino.Geometry;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance
{
    /// <summary> 洗手台 </summary>
    public class WashstandObject : WaterApplianceBaseObject
    {
        //洗手台台面长度
        //洗手台台面宽度
        //盆位长度
        //盆位宽度
        //盆位数
        public override IShapeInput Input { get; set; } = new WashstandInputDto();

        public override string EnglishName => PeldatroObjectType.Washstand.ToString();

        public override void Build()
        {
            Clear();
            var input = Input as WashstandInputDto;
            input.Body.Clear();
            var shapeLength = input.CountertopLength;
            var shapeWidth = input.CountertopWidth;
            var basinLength = input.BasinsLength;
            var basinWidth = input.BasinsWidth;
            // Half the basin width, so the end arcs below are semicircles and the straight sides
            // stop that far short of each end.
            var radius = basinWidth / 2;
            var bodyWidth = 50;
            var basinCount = input.BasinsCount;
            // Widths under 500 replace the 50 setback with width − 400: 480 gives 80, 400 gives 0.
            if (shapeWidth < 500)
            {
                bodyWidth = shapeWidth - 400;
            }

            var facadeRec = new Rectangle3d(Plane.WorldXY, new Interval(-shapeLength / 2, shapeLength / 2),
                new Interval(0, shapeWidth));
            // Straight edges run at Y 0 and Y basinWidth between X ±(basinLength/2 − radius); a
            // 500×400 basin gives X ±50.
            var pl1 = new Point3d(-(basinLength / 2 - radius), basinWidth, 0);
            var pl2 = new Point3d(-(basinLength / 2 - radius), 0, 0);
            // The end arcs pass through half the basin width, so the countertop depth does not
            // affect their shape.
            var pl3 = new Point3d(-basinLength / 2, basinWidth / 2, 0);
            var pl4 = new Point3d((basinLength / 2 - radius), basinWidth, 0);
            var pl5 = new Point3d((basinLength / 2 - radius), 0, 0);
            var pl6 = new Point3d((basinLength / 2), basinWidth / 2, 0);
            var line1 = new LineCurve(pl1, pl4);
            var line2 = new LineCurve(pl2, pl5);
            var arc1 = new Arc(pl2, pl3, pl1);
            var arc2 = new Arc(pl5, pl6, pl4);
            List<Curve> basinsList = new List<Curve>();
            basinsList.Add(line1);
            basinsList.Add(line2);
            basinsList.Add(arc1.ToNurbsCurve());
            basinsList.Add(arc2.ToNurbsCurve());
            //计算盆位
            var planes = new List<Plane>();
            if (basinCount > 0)
            {
                // Equal gaps before, between and after the basins: length 1600 with two basins of
                // 500 gives (1600 − 1000) / 3 = 200.
                var offset = (shapeLength - basinCount * basinLength) / (basinCount + 1);
                if (basinCount == 1)
                {
                    // A single basin is centred at X 0, which the loop formula would also yield.
                    var Y = bodyWidth;
                    var X = 0;
                    var plane = new Plane(new Point3d(X, Y, 0), Plane.WorldXY.XAxis, Plane.WorldXY.YAxis);
                    planes.Add(plane);
                }
                else
                {
                    for (int i = 1; i < basinCount + 1; i++)
                    {
                        var Y = bodyWidth;
                        // Basin i's centre is the left edge plus i gaps, i − 1 basin lengths and
                        // half a basin; with the numbers above this gives −350 and 350.
                        var X = -shapeLength / 2 + basinLength / 2 + offset * i + (i - 1) * basinLength;
                        var plane = new Plane(new Point3d(X, Y, 0), Plane.WorldXY.XAxis, Plane.WorldXY.YAxis);
                        planes.Add(plane);
                    }
                }
            }
            foreach (var plane in planes)
            {
                var transform = Transform.PlaneToPlane(Plane.WorldXY, plane);
                // Clones each time so the template curves stay at the origin for the next plane.
                foreach (var curve in basinsList.DeepClone())
                {
                    curve.Transform(transform); 
                    input.Body.Add(curve);
                }
            }
            // The countertop outline is drawn only when the width is at least 400; narrower
            // washstands show the basins alone.
            if (shapeWidth>=400)
            {
                input.Body.Add(facadeRec.ToNurbsCurve());
            }
             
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

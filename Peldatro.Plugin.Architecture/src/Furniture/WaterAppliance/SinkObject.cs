/*
 * Draws a kitchen sink in plan and checks where it is being placed. Build lays out the countertop,
 * basin and holes in a local frame whose wall-side edge sits at the drain distance, keeps an
 * untransformed copy of the countertop as _contour, and only then moves the body onto the input
 * plane. OnGetPoint combines that local outline with the current plane to see whether the sink
 * lies on a strip cabinet of the current typical floor before handing over to the base placement.
 */
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output;
using Rhino.Collections;
using Rhino.Geometry;
using Serilog;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance
{
    /// <summary> 洗菜盆 </summary>
    public class SinkObject : WaterApplianceBaseObject
    {
        public override IShapeInput Input { get; set; } = new SinkInputDto();

        /// <summary> 轮廓线 </summary>
        private Curve _contour;

        public override string EnglishName => PeldatroObjectType.Sink.ToString();

        public override void Build()
        {
            var input = Input as SinkInputDto;
            input.Body.Clear();
            var sinkOffsetWallDis = input.DrainDistanceFromWall;
            var shapeLength = input.Length;
            var shapeWidth = input.Width;
            var innerOffsetDis = 30;
            var basinRadius = 50; //下水口
            var faucetHolesRadius = 40; //水龙头
            var beepHolesRadius = 25; //花眼

            // Length 800, width 500 and drain distance 100 give X −400..400, Y 100..600; the basin
            // below is this inset by 30 on every side, X −370..370, Y 130..570.
            var countertopRec = new Rectangle3d(Plane.WorldXY, new Interval(-shapeLength / 2, shapeLength / 2),
                new Interval(sinkOffsetWallDis, shapeWidth + sinkOffsetWallDis));
            var basinRec = new Rectangle3d(Plane.WorldXY,
                new Interval(-shapeLength / 2 + innerOffsetDis, shapeLength / 2 - innerOffsetDis),
                new Interval(innerOffsetDis + sinkOffsetWallDis, shapeWidth - innerOffsetDis + sinkOffsetWallDis));
            var basinHoles = new Circle(new Point3d(0, sinkOffsetWallDis, 0), basinRadius);
            var faucetHoles = new Circle(faucetHolesRadius);
            var beepHoles = new Circle(beepHolesRadius);
            // Faucet and tap holes share one centre 200 past the drain distance, so they draw as
            // two concentric rings.
            var vFaucet = new Vector3d(0, sinkOffsetWallDis + 200, 0);
            faucetHoles.Translate(vFaucet);
            beepHoles.Translate(vFaucet);

            var basinHolesCurve = new ArcCurve(basinHoles);
            var faucetHolesCurve = new ArcCurve(faucetHoles);
            var beepHolesCurve = new ArcCurve(beepHoles);

            input.Body.Add(countertopRec.ToPolyline().ToPolylineCurve());
            // A new curve, not the one held in Body, so the plane transform below leaves it in
            // local coordinates.
            _contour = countertopRec.ToPolyline().ToPolylineCurve();
            input.Body.Add(basinRec.ToPolyline().ToPolylineCurve());
            input.Body.Add(basinHolesCurve);
            input.Body.Add(faucetHolesCurve);
            input.Body.Add(beepHolesCurve);
            AddGripHelperLine();
            _width = shapeLength;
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

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            var curFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
            var stripCabinetList = Workspace.Instance.Shapes.OfType<StripCabinetOutputDto>()
                .Where(x => x.TypicalFloorId == curFloorId).Select(x => x.Body).ToList();
            var plane = new Plane((Input as SinkInputDto).Plane);
            var transform = Transform.PlaneToPlane(Plane.WorldXY, plane);
            // Transform keeps the box axis-aligned, so it encloses the outline after the outline
            // is moved onto the sink plane.
            var bb = _contour.GetBoundingBox(Plane.WorldXY);
            bb.Transform(transform);
            foreach (var list in stripCabinetList)
            {
                // Only the box's min and max corners are tested, with tolerance 1, against the
                // first curve of each cabinet body; the first cabinet containing both returns the
                // base result.
                if (list[0].Contains(bb.Min, Plane.WorldXY, 1) == PointContainment.Inside &&
                    list[0].Contains(bb.Max, Plane.WorldXY, 1) == PointContainment.Inside)
                {
                    base.OnGetPoint(point, out var isSuccess1);
                    isSuccess = isSuccess1;
                    return;
                }
            }

            isSuccess = true;
            Log.Information("洗菜盆请放置在条柜上");
        }
    }
}

/*
 * Draws the preview and checks the parameters of a U-shaped stair whose flights alternate between
 * the two sides of the stair width. Build takes the placement plane from the inherited GetPlane
 * and runs the shared build steps, which rebuild the up arrow and validate. It then adds landing
 * outlines, flight outlines and tread lines to the preview, with the arrow curves appended last.
 * Flights and Landings are paired by index, so Landings needs at least as many entries as Flights.
 * AssociateEexternalRailing links the inner railings to copies of the same instance on the floors
 * above and below.
 */
using System;
using System.Drawing;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Stair;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Rhino.DocObjects;
using Rhino.Geometry;
using Serilog;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Stair
{
    public class UShapeStairObject : StairBaseObject
    {
        public override string EnglishName => Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.UShapeStair);
        public override IShapeInput Input { get; set; } = new UShapeStairInputDTO();
        /// <summary>
        /// Even-indexed flights are laid out behind the plane origin, past their own landing.
        /// Odd-indexed flights are offset by the previous landing, placed on the opposite side, and
        /// have their own landing beyond the far end of the flight.
        /// </summary>
        public override void Build()
        {
            var input = Input as UShapeStairInputDTO;
            input.Plane = GetPlane();
            base.Build(input);
            if (input.Flights != null)
            {
                for (int i = 0; i < input.Flights.Count; i++)
                {
                    var flight = input.Flights[i];
                    var landing = input.Landings[i];
                    if (i % 2 == 0)
                    {
                        if (landing.Depth > 0)
                        {
                            // A negative height makes the landing run from the origin along -Y;
                            // for example, depth 1200 spans Y from 0 to -1200 across the full
                            // width.
                            Rectangle3d r0 = new(input.Plane, input.Width, -landing.Depth);
                            _previewGeometries.Add(r0.ToPolyline().ToPolylineCurve());
                        }

                        Rectangle3d r = Rectangle3d.Unset;

                        // The outline sits at the left edge by default and moves to the right edge
                        // when the stair does not go up from the left. It spans Y from -Depth to
                        // -Depth - Length.
                        r = new(input.Plane, new Interval(0, input.FlightWidth), new Interval(-flight.Length - landing.Depth, -landing.Depth));
                        if (!input.IsUpstairFromLeft)
                            r = new(input.Plane, new Interval(input.Width - input.FlightWidth, input.Width), new Interval(-flight.Length - landing.Depth, -landing.Depth));

                        _previewGeometries.Add(r.ToPolyline().ToPolylineCurve());

                        // Corners 0 and 1 form the flight's far edge, which is moved PreFlatLength
                        // toward the origin to make the first tread line; that edge is drawn
                        // separately only when the flat part is nonzero.
                        var line = new Line(r.Corner(0), r.Corner(1));
                        line.Transform(Transform.Translation(input.Plane.YAxis * flight.PreFlatLength));
                        if (flight.PreFlatLength > 0)
                            _previewGeometries.Add(new LineCurve(line.From, line.To));

                        // Line is a value type, so l1 is a fresh copy on each pass. For example,
                        // Length 2800, Depth 1200, no flat part and TreadWidth 280 put the lines
                        // at Y = -4000, -3720, -3440 and onward.
                        for (int j = 0; j < flight.RisersCount; j++)
                        {
                            var l1 = line;
                            l1.Transform(Transform.Translation(input.Plane.YAxis * input.TreadWidth * j));

                            _previewGeometries.Add(new LineCurve(l1.From, l1.To));
                        }
                    }
                    else
                    {
                        var lastLanding = input.Landings[i - 1];

                        if (landing.Depth > 0)
                        {
                            // The odd landing starts past the previous landing depth plus this
                            // flight's length.
                            Rectangle3d r0 = new(input.Plane, new Interval(0, input.Width), new Interval(-lastLanding.Depth - flight.Length - landing.Depth, -lastLanding.Depth - flight.Length));
                            _previewGeometries.Add(r0.ToPolyline().ToPolylineCurve());
                        }

                        Rectangle3d r = Rectangle3d.Unset;

                        // Offset by the previous landing's depth rather than its own, on the side
                        // opposite the even flights.
                        r = new(input.Plane, new Interval(input.Width - input.FlightWidth, input.Width), new Interval(-flight.Length - lastLanding.Depth, -lastLanding.Depth));
                        if (!input.IsUpstairFromLeft)
                            r = new(input.Plane, new Interval(0, input.FlightWidth), new Interval(-flight.Length - lastLanding.Depth, -lastLanding.Depth));

                        _previewGeometries.Add(r.ToPolyline().ToPolylineCurve());

                        var line = new Line(r.Corner(0), r.Corner(1));
                        line.Transform(Transform.Translation(input.Plane.YAxis * flight.PreFlatLength));
                        if (flight.PreFlatLength > 0)
                            _previewGeometries.Add(new LineCurve(line.From, line.To));

                        for (int j = 0; j < flight.RisersCount; j++)
                        {
                            var l1 = line;
                            l1.Transform(Transform.Translation(input.Plane.YAxis * input.TreadWidth * j));
                            _previewGeometries.Add(l1.ToNurbsCurve());
                        }

                    }
                }
                // Guide curves are added after the flights, and only when Flights is set.
                if (_goUpGuideCurves != null)
                    _goUpGuideCurves.ForEach(x => _previewGeometries.Add(x));
            }
        }

        /// <summary>
        /// Does nothing when the instance id is 0. A stair with the same id on the upper floor
        /// supplies its bottom railing id for this input's top railing, and one on the lower floor
        /// supplies its top railing id for the bottom railing. If several stairs match a floor, the
        /// last one wins; a missing floor leaves its field unchanged.
        /// </summary>
        protected override void AssociateEexternalRailing(StairBaseInputDTO input)
        {
            var instanceId = input.InstanceId;

            if (instanceId == 0)
                return;

            var stairs = Workspace.Instance.Shapes
                                         .OfType<StairBaseOutputDTO>()
                                         .Where(x => x.InstanceId == instanceId)
                                         .ToList();

            StairBaseOutputDTO upTypicalFloorStair = null;
            StairBaseOutputDTO downTypicalFloorStair = null;
            foreach (var stair in stairs)
            {
                if (Workspace.Instance.UpTypicalFloor is not null && stair.TypicalFloorId == Workspace.Instance.UpTypicalFloor.Id)
                    upTypicalFloorStair = stair;

                if (Workspace.Instance.DownTypicalFloor is not null && stair.TypicalFloorId == Workspace.Instance.DownTypicalFloor.Id)
                    downTypicalFloorStair = stair;
            }

            if (upTypicalFloorStair is not null)
                input.InsideTopRailingRelatedId = upTypicalFloorStair.InsideBottomRailingId;

            if (downTypicalFloorStair is not null)
                input.InsideBottomRailingRelatedId = downTypicalFloorStair.InsideTopRailingId;
        }

        /// <summary>
        /// Places the marker at the far end of the first flight: X is FlightWidth*0.5 on the left,
        /// or FlightWidth*1.5 plus WellWidth on the right. It draws a circle, a shaft along +Y and
        /// a two-arm arrowhead. With no flights, the curves are cleared.
        /// </summary>
        protected override void GenerateGoUpGuideCurve()
        {
            var input = Input as UShapeStairInputDTO;
            Point3d c0 = new Point3d(input.Plane.Origin);

            if (input.Flights == null || input.Flights.Count == 0)
            {
                _goUpGuideCurves.Clear();
                return;
            }
            var flight = input.Flights[0];
            var landing = input.Landings[0];
            if (input.IsUpstairFromLeft)
                c0.Transform(Transform.Translation(input.Plane.XAxis * input.FlightWidth * 0.5 + input.Plane.YAxis * (-flight.Length - landing.Depth)));
            else
                c0.Transform(Transform.Translation(input.Plane.XAxis * (input.FlightWidth * 1.5 + input.WellWidth) + input.Plane.YAxis * (-flight.Length - landing.Depth)));

            _goUpGuideCurves.Clear();

            Circle circle = new(c0, _goUpGuideCircleSize);
            var circleCurve = new ArcCurve(circle);
            _goUpGuideCurves.Add(circleCurve);

            // The tip p1 sits four treads from the circle center, for example 1120 for TreadWidth
            // 280. Each arm goes back 75 along -Y and 75 to one side.
            Point3d p1 = new Point3d(c0);
            p1.Transform(Transform.Translation(input.Plane.YAxis * 4 * input.TreadWidth));
            Point3d p2_0 = new Point3d(p1);
            p2_0.Transform(Transform.Translation(input.Plane.XAxis * -_goUpGuideArrowSize + input.Plane.YAxis * -_goUpGuideArrowSize));
            Point3d p2_1 = new Point3d(p1);
            p2_1.Transform(Transform.Translation(input.Plane.XAxis * _goUpGuideArrowSize + input.Plane.YAxis * -_goUpGuideArrowSize));
            // Moving c0 to the top of the circle starts the shaft on the circle's edge; the label
            // below is placed from this shifted point.
            c0.Transform(Transform.Translation(input.Plane.YAxis * _goUpGuideCircleSize));
            LineCurve l1 = new LineCurve(c0, p1);
            LineCurve l2_0 = new LineCurve(p1, p2_0);
            LineCurve l2_1 = new LineCurve(p1, p2_1);
            _goUpGuideCurves.Add(l1);
            _goUpGuideCurves.Add(l2_0);
            _goUpGuideCurves.Add(l2_1);
            // When Id is 0, a red label is drawn straight to the display 200 below the circle
            // center (250 from the shifted c0), on a world-aligned plane rather than the stair
            // plane.
            if (input.Id == 0)
            {
                var p3 = new Point3d(c0);
                p3.Transform(Transform.Translation(input.Plane.YAxis * -_goUpGuideCircleSize * 5));
                _getPointDrawEventArgs.Display.Draw3dText("上", Color.Red, new Plane(p3, Vector3d.XAxis, Vector3d.YAxis), 100, null, false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);

            }
        }

        /// <summary>
        /// Adds checks on riser count, well width, flight width and flight count. Well width may be
        /// zero, while the others must be positive, and only the last failing check names the
        /// field.
        /// </summary>
        protected override bool CheckParameters()
        {
            if (Input is UShapeStairInputDTO stairInput)
            {
                string errorMsg = null;
                if (stairInput.Width <= 0)
                    errorMsg = "楼梯宽度";
                if (stairInput.RiserHeight <= 0)
                    errorMsg = "踏高高度";
                if (stairInput.TreadWidth <= 0)
                    errorMsg = "踢步宽度";
                if (stairInput.RisersCount <= 0)
                    errorMsg = "踏高总数";
                if (stairInput.WellWidth < 0)
                    errorMsg = "梯井宽度";
                if (stairInput.FlightWidth <= 0)
                    errorMsg = "梯段宽度";
                if (stairInput.FlightsCount <= 0)
                    errorMsg = "梯段数量";

                if (errorMsg != null)
                {
                    ErrorMsg = errorMsg + "必须为正";
                    return false;
                }
                else
                    return true;
            }
            return false;
        }
    }
}

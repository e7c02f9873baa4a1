/*
 * Checks how output DTOs rebuild their editable inputs and how inputs derive values. It covers
 * stair counts and riser height, flight and landing planes, grid spacing panels and base-point
 * text, copy frames, mirrored openings, sheet labels, paper widths and fire-rating options fetched
 * over HTTP. The fetch test runs an HttpListener on a free loopback port and points the
 * process-wide gateway host, prefix and token at it before fetching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Copy;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino.Geometry;
using Xunit;

namespace Peldatro.Plugin.Tests.Contracts
{
    public class ContractRuleTests
    {
        [Fact]
        public void Stair_input_counts_its_flights_risers_and_riser_height()
        {
            var output = new IShapeStairOutputDTO
            {
                Id = 8,
                Height = 3000,
                IsUpstairFromLeft = true,
                Flights = new List<StraightFlightDTO> { new StraightFlightDTO { RisersCount = 9 }, new StraightFlightDTO { RisersCount = 8, PreFlatLength = 300 } },
                Landings = new List<RectangleLandingDTO> { new RectangleLandingDTO { Depth = 1200 } }
            };
            // Riser count is the sum over flights, 9 + 8 = 17. Riser height is the stair height
            // over that count, rounded to two places: 3000 / 17 = 176.4705… gives 176.47.
            var input = Assert.IsType<IShapeStairInputDTO>(output.GetShapeInput());
            Assert.Equal(2, input.FlightsCount);
            Assert.Equal(17, input.RisersCount);
            Assert.Equal(176.47, input.RiserHeight);
            Assert.Equal("左侧", input.StartPosition);
            Assert.Equal(new[] { 0, 300 }, input.FlightSettingsView.Select(f => f.PreFlatLength));
            Assert.Equal(1200, input.LandingSettingsView.Single().Depth);
        }

        [Fact]
        public void Flight_skeleton_climbs_one_riser_a_tread_and_landing_ends_across_its_width()
        {
            var flight = new StraightFlightDTO { Plane = Plane.WorldXY, RisersCount = 3, PreFlatLength = 100, PostFlatLength = 200 };
            // With tread 300 and riser 150, the line starts after the 100 pre-flat on Y. It ends
            // at 100 + 2 × 300 + 200 = 900 on Y and 3 × 150 = 450 on Z, because three risers span
            // only two treads.
            var skeleton = flight.GenerateSkeletonLine(300, 150);
            Assert.Equal(new Point3d(0, 100, 0), skeleton.First);
            Assert.Equal(new Point3d(0, 100 + 2 * 300 + 200, 3 * 150), skeleton.Last);
            Assert.Equal(skeleton.Last, flight.PlaneAtEnd(skeleton).Origin);

            var landing = new RectangleLandingDTO { Plane = Plane.WorldXY, Width = 2400 };
            // With true, the end plane sits at the far end of the 2400 width, and its X axis is
            // reversed, checked to a 1e-9 tolerance.
            var end = landing.PlaneAtEnd(true);
            Assert.Equal(new Point3d(2400, 0, 0), end.Origin);
            Assert.True(end.XAxis.EpsilonEquals(-Vector3d.XAxis, 1e-9));
        }

        [Fact]
        public void Grid_input_lists_each_spacing_group_and_parses_its_base_point()
        {
            var output = new OrthogonalGridOutputDTO
            {
                Id = 3,
                BasePoint = new Point3d(1.234, 5, 0),
                IsShowHorizontalTab = true,
                HorizontalSpacingGroups = new List<(int, int)> { (6000, 3), (3000, 1) },
                VerticalSpacingGroups = new List<(int, int)> { (8000, 2) }
            };
            // IsShowHorizontalTab = true sets IsHorizontal and clears IsVertical. The base-point
            // text rounds to two decimals, so 1.234 becomes 1.23, and 5 and 0 get no trailing
            // zeros.
            var input = Assert.IsType<OrthogonalGridInputDTO>(output.GetShapeInput());
            Assert.True(input.IsHorizontal);
            Assert.False(input.IsVertical);
            Assert.Equal("1.23,5,0", input.BasePointString);
            Assert.Equal(new[] { (6000, 3), (3000, 1) }, input.HorizontalGridViews.Select(v => (v.Spacing, v.Count)));
            Assert.Equal(8000, input.VerticalGridViews.Single().Spacing);

            // A full-width comma is accepted as a separator, so this text parses to (10, 20, 30).
            input.BasePointString = "10，20，30";
            input.BasePointStringChanged();
            Assert.Equal(new Point3d(10, 20, 30), input.BasePoint);
            // Two parts do not make a point, so the text is put back from the last parsed point,
            // (10, 20, 30), rather than kept.
            input.BasePointString = "10,20";
            input.BasePointStringChanged();
            Assert.Equal("10,20,30", input.BasePointString);
        }

        [Fact]
        public void Grid_input_groups_are_its_panel_lists_from_the_default_grid_on()
        {
            // Groups and panel views hold the same data. Edits to a view show up in the groups
            // that MapTo copies out, and assigning groups rebuilds the views.
            var input = new OrthogonalGridInputDTO();
            Assert.Equal(new[] { (1000, 1) }, input.HorizontalSpacingGroups);
            Assert.Equal(new[] { (1000, 1) }, input.VerticalSpacingGroups);

            // Editing the first view's spacing turns (1000, 1) into (6000, 1). The added view
            // appends (3000, 2) after the default vertical group.
            input.HorizontalGridViews[0].Spacing = 6000;
            input.VerticalGridViews.Add(new OrthogonalGridView { Spacing = 3000, Count = 2 });
            var output = input.MapTo<OrthogonalGridOutputDTO>();
            Assert.Equal(new[] { (6000, 1) }, output.HorizontalSpacingGroups);
            Assert.Equal(new[] { (1000, 1), (3000, 2) }, output.VerticalSpacingGroups);

            input.HorizontalSpacingGroups = new List<(int, int)> { (4000, 2) };
            Assert.Equal((4000, 2), (input.HorizontalGridViews.Single().Spacing, input.HorizontalGridViews.Single().Count));
        }

        [Fact]
        public void Copy_frame_keeps_its_region_and_offers_every_discipline_but_none()
        {
            var region = new Rectangle3d(Plane.WorldXY, 1000, 1000).ToPolyline().ToPolylineCurve();
            var output = new CopyOutputDTO { Id = 4, Region = region, Disciplines = new List<Discipline> { Discipline.Architecture }, Xform = Transform.Identity };
            // The closed rectangle polyline repeats its start point at the end, so its five points
            // less one count the four corners.
            var input = Assert.IsType<CopyInputDTO>(output.GetShapeInput());
            Assert.Equal(4, input.Id);
            Assert.Equal(4, input.Region.PointCount - 1);
            var options = input.GetDisciplines();
            Assert.Contains("建筑", options);
            Assert.DoesNotContain("无", options);

            // A mirrored copy's frame moved along keeps mirroring first, then moves.
            input.Xform = Transform.Mirror(Point3d.Origin, Vector3d.XAxis);
            // Trace: mirroring across the YZ plane sends (100, 0, 0) to (-100, 0, 0), and the move
            // then adds 1000, giving (900, 0, 0). Moving first would give (-1100, 0, 0).
            var moved = (CopyInputDTO)input.Copy(Transform.Translation(1000, 0, 0), false);
            var point = new Point3d(100, 0, 0);
            point.Transform(moved.Xform);
            Assert.Equal(new Point3d(900, 0, 0), point);
        }

        [Fact]
        public void Mirrored_opening_turns_its_plane()
        {
            var window = new WindowInputDTO { Id = 1, Plane = Plane.WorldXY, Width = 1500 };
            var mirror = Transform.Mirror(new Plane(new Point3d(5000, 0, 0), Vector3d.XAxis));
            // The mirror plane at x = 5000 with normal X sends the origin to 2 × 5000 = 10000. The
            // source window's plane is checked to stay WorldXY.
            var copy = (WallOpeningBaseInputDTO)window.Copy(mirror, true);
            Assert.Equal(new Point3d(10000, 0, 0), copy.Plane.Origin);
            Assert.Equal(Plane.WorldXY, window.Plane);
        }

        [Fact]
        public void Sheet_input_writes_its_scale_and_orientation()
        {
            var sheet = new SheetOutputDTO { Id = 2, Name = "一层平面", Scale = 100, IsLandscape = true, Size = new PaperSize { Name = "A1" } };
            var input = Assert.IsType<SheetInputDTO>(sheet.GetShapeInput());
            Assert.Equal("1:100", input.StringScale);
            Assert.Equal("横向", input.LandscapeName);
            Assert.Equal("A1", input.PaperSizeName);
            // The lengthened A2 sizes add a quarter, a half and three quarters of A2's 594 long
            // side. That gives 742.5, 891 and 1039.5, listed as 743, 891 and 1040.
            Assert.Equal(new[] { 743, 891, 1040 }, new[] { "A2+1/4", "A2+1/2", "A2+3/4" }.Select(n => PaperSize.GetByName(n).Width));
        }

        [Fact]
        public async Task Fire_rating_options_come_from_the_gateway()
        {
            var port = Loopback.FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The gateway setting is the process's: another test's request may come here first, so
            // every request is answered, and the fire ratings' one is the one checked.
            var served = Task.Run(async () =>
            {
                while (true)
                {
                    var context = await listener.GetContextAsync();
                    // Only the fire-rating path gets the JSON list. Any other request gets 404
                    // with an empty body, and the loop keeps waiting.
                    var asked = context.Request.Url.AbsolutePath.EndsWith("/fireratingtype/enumoptionsgetlist");
                    var reply = Encoding.UTF8.GetBytes(asked ? "[{\"Key\":\"FirstRate\",\"Value\":1,\"Name\":\"FM甲\"},{\"Key\":\"None\",\"Value\":-1,\"Name\":\"无\"}]" : "");
                    context.Response.StatusCode = asked ? 200 : 404;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                    if (asked)
                    {
                        // Returning the path and the Authorization header ends the loop, so
                        // awaiting served completes only once the fire-rating request has arrived.
                        return (context.Request.Url.AbsolutePath, context.Request.Headers["Authorization"]);
                    }
                }
            });

            PeldatroCommunication.GatewayHost = $"http://127.0.0.1:{port}";
            PeldatroCommunication.Prefix = "/api/";
            PeldatroClientCommunication.Token = "t0";
            var window = new WindowInputDTO { FireRatingTypeName = "FM甲" };
            Assert.Equal(new[] { "FM甲", "无" }, window.FireRatingTypeGetList());
            Assert.Equal(FireRatingType.FirstRate, window.FireRating);
            var (path, authorization) = await served;
            // The request path is the prefix followed by
            // user/common/fireratingtype/enumoptionsgetlist, and the token goes out as a Bearer
            // header.
            Assert.Equal("/api/user/common/fireratingtype/enumoptionsgetlist", path);
            Assert.Equal("Bearer t0", authorization);
        }
    }
}

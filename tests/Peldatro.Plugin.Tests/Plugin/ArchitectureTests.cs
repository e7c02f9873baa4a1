/*
 * Exercises architecture code through reflection and through objects made without running their
 * constructors: the internal grid converter behind the ToOrthogonalGrid command, the side of a
 * wall a strip cabinet is built on, and the grips of a railing whose path closes on itself.
 * Convert wraps the reflective call so each grid test can read the converter's out lists. The
 * cabinet test chains two private methods, passing an out value of the first into the second,
 * before it calls Build. Because no constructor runs, each test first sets by hand the state the
 * called code reads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.LinearComponent;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Input;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using Rhino.Geometry;
using Xunit;

namespace Peldatro.Plugin.Tests.Plugin
{
    public class ArchitectureTests
    {
        // The CAD-to-grid conversion of the ToOrthogonalGrid command (GridConverter is internal).
        private static readonly System.Type Converter = typeof(Peldatro.Geometry.OrderingOperation).Assembly.GetType("Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid.GridConverter");

        /// <summary>
        /// Invokes the converter's static method with the lines and true, and returns its (success,
        /// message) pair. Reflection writes out parameters back into the argument array, so the
        /// three lists are read from it after the call.
        /// </summary>
        private static (bool, string) Convert(List<LineCurve> lines, out List<int> vertical, out List<int> horizontal, out List<int> removed)
        {
            // There is one slot per parameter of the invoked method. The call fills slots 3 to 5;
            // slot 2 is never read back.
            var args = new object[] { lines, true, null, null, null, null };
            var result = ((bool, string))Converter.GetMethod("ConvertToOrthogonalothGrid").Invoke(null, args);
            vertical = (List<int>)args[3];
            horizontal = (List<int>)args[4];
            removed = (List<int>)args[5];
            return result;
        }

        [Fact]
        public void Cad_lines_become_grid_locations_from_the_lower_left_corner()
        {
            // There are horizontal lines at y 3200 (drawn right to left), 200 and 6200, vertical
            // lines at x 4100 and 100, and a diagonal at index 3. Measured from the lower-left
            // crossing (100, 200), the horizontals become 0, 3000 and 6000, and the verticals
            // become 0 and 4000.
            var lines = new List<LineCurve>
            {
                new LineCurve(new Point3d(5000, 3200, 0), new Point3d(0, 3200, 0)),
                new LineCurve(new Point3d(0, 200, 0), new Point3d(5000, 200, 0)),
                new LineCurve(new Point3d(4100, 7000, 0), new Point3d(4100, 0, 0)),
                new LineCurve(new Point3d(0, 0, 0), new Point3d(3000, 2000, 0)),
                new LineCurve(new Point3d(0, 6200, 0), new Point3d(5000, 6200, 0)),
                new LineCurve(new Point3d(100, 0, 0), new Point3d(100, 7000, 0)),
            };

            var (ok, _) = Convert(lines, out var vertical, out var horizontal, out var removed);

            Assert.True(ok);
            Assert.Equal(new[] { 0, 3000, 6000 }, horizontal);
            Assert.Equal(new[] { 0, 4000 }, vertical);
            // The five axis-parallel lines are reported as removed, and the diagonal is left
            // alone.
            Assert.DoesNotContain(3, removed);
            Assert.Equal(5, removed.Count);
        }

        [Fact]
        public void Cad_lines_need_two_lines_each_way()
        {
            // There are two horizontal lines but only one vertical line, so the conversion fails
            // and returns its message.
            var lines = new List<LineCurve>
            {
                new LineCurve(new Point3d(0, 0, 0), new Point3d(5000, 0, 0)),
                new LineCurve(new Point3d(0, 3000, 0), new Point3d(5000, 3000, 0)),
                new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 5000, 0)),
            };

            Assert.Equal((false, "每个方向上至少需要两条线"), Convert(lines, out _, out _, out _));
            // No origin is stored for later imports to move their geometry by.
            Assert.Null(Converter.GetMethod("GetGridOrigin").Invoke(null, new object[] { lines.Select(l => l.Line).ToList() }));
        }

        [Fact]
        public void Strip_cabinet_drawn_along_a_wall_lies_inside_the_room()
        {
            // The constructor is skipped, so CurFloorRooms, a private field declared on
            // FurnitureBaseObject, is set by reflection to a single room 4000 by 3000.
            var cabinet = (StripCabinet)FormatterServices.GetUninitializedObject(typeof(StripCabinet));
            var room = new RoomOutputDto { Id = 5, Boundary = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4000, 0, 0), new Point3d(4000, 3000, 0), new Point3d(0, 3000, 0), new Point3d(0, 0, 0) }) };
            typeof(FurnitureBaseObject).GetField("CurFloorRooms", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cabinet, new List<RoomOutputDto> { room });
            var start = new Point3d(1000, 0, 0);
            var end = new Point3d(2000, 0, 0);
            // GetEdges takes the picked start point and writes two out values. The one at index 1
            // goes on to GetDirectionPoint.
            var edges = new object[] { start, null, null };
            Assert.True((bool)Private("GetEdges").Invoke(cabinet, edges));
            // GetDirectionPoint writes the side to build on into index 3, and that value becomes
            // the input's Direction.
            var side = new object[] { edges[1], start, end, null };
            Assert.True((bool)Private("GetDirectionPoint").Invoke(cabinet, side));

            var input = new StripCabinetInputDto { BaseCurve = new LineCurve(start, end), Depth = 600, Direction = (int)side[3] };
            cabinet.Build(input);
            // The cabinet runs along the wall at y 0 from x 1000 to 2000. With depth 600 its body
            // must span y 0 to 600, which is the room's side of that wall.
            Assert.Equal(600, input.Body.Max(c => c.GetBoundingBox(true).Max.Y), 6);
            Assert.Equal(0, input.Body.Min(c => c.GetBoundingBox(true).Min.Y), 6);
        }

        /// <summary>
        /// Finds a private instance method of StripCabinet by name. It returns null if there is
        /// none, and Invoke on that null would throw.
        /// </summary>
        private static MethodInfo Private(string name) => typeof(StripCabinet).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);

        [Fact]
        public void Railing_drawn_back_to_its_start_shares_a_grip_there()
        {
            // Input is assigned directly because no constructor ran. The polyline ends back at (0,
            // 0), so its four vertices give three grips, with the shared start and end counted
            // once.
            var railing = (Railing)FormatterServices.GetUninitializedObject(typeof(Railing));
            railing.Input = new RailingInputDto { BaseCurve = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 1000, 0), new Point3d(0, 0, 0) }) };
            Assert.Equal(3, railing.GetGripHandlerMap().Count);
        }
    }
}

using System.Collections.Generic;
using Rhino.Geometry;
using Xunit;

namespace Peldatro.Plugin.Tests.Plugin
{
    public class ArchitectureTests
    {
        // The CAD-to-grid conversion of the ToOrthogonalGrid command (GridConverter is internal).
        private static (bool, string) Convert(List<LineCurve> lines, out List<int> vertical, out List<int> horizontal, out List<int> removed)
        {
            var converter = typeof(Peldatro.Geometry.OrderingOperation).Assembly.GetType("Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid.GridConverter");
            var args = new object[] { lines, true, null, null, null, null };
            var result = ((bool, string))converter.GetMethod("ConvertToOrthogonalothGrid").Invoke(null, args);
            vertical = (List<int>)args[3];
            horizontal = (List<int>)args[4];
            removed = (List<int>)args[5];
            return result;
        }

        [Fact]
        public void Cad_lines_become_grid_locations_from_the_lower_left_corner()
        {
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
            Assert.DoesNotContain(3, removed);
            Assert.Equal(5, removed.Count);
        }

        [Fact]
        public void Cad_lines_need_two_lines_each_way()
        {
            var lines = new List<LineCurve>
            {
                new LineCurve(new Point3d(0, 0, 0), new Point3d(5000, 0, 0)),
                new LineCurve(new Point3d(0, 3000, 0), new Point3d(5000, 3000, 0)),
                new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 5000, 0)),
            };

            Assert.Equal((false, "每个方向上至少需要两条线"), Convert(lines, out _, out _, out _));
        }
    }
}

/*
 * Covers the smaller geometry operations. These are curve–curve intersection records, removing
 * segments from a path and ordering lines along a direction. They also include grouping curves
 * that touch, sieving mutually orthogonal lines, the segment table's layer paths and transforms,
 * text entities, and reading a layer's curves and texts from a serialized 3dm file. Each test
 * builds its input in memory and checks exact coordinates, counts or names.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Peldatro.Geometry;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using Xunit;

namespace Peldatro.Plugin.Tests.Geometry
{
    public class OperationTests
    {
        [Fact]
        public void Curve_intersections_give_crossings_and_overlaps_along_the_first_curve()
        {
            var a = new LineCurve(new Point3d(0, 0, 0), new Point3d(10, 0, 0));
            // The vertical line at x = 4 crosses a at (4, 0).
            var crossing = IntersectionOperation.CurveCurve(a, new LineCurve(new Point3d(4, -5, 0), new Point3d(4, 5, 0)));
            var point = Assert.Single(crossing);
            Assert.False(point.IsOverlap);
            Assert.Equal(new Point3d(4, 0, 0), point.PointA);
            // A line curve's parameter runs evenly along it, so x = 4 on a 10-long line is 0.4 of
            // its domain.
            Assert.Equal(a.Domain.ParameterAt(0.4), point.ParameterA, 6);

            // The second line overlaps a from x 6 to 10, a length of 4 along a's domain.
            var overlap = Assert.Single(IntersectionOperation.CurveCurve(a, new LineCurve(new Point3d(6, 0, 0), new Point3d(20, 0, 0))));
            Assert.True(overlap.IsOverlap);
            Assert.Equal(4, overlap.OverlapA.Length, 6);

            Assert.Empty(IntersectionOperation.CurveCurve(a, new LineCurve(new Point3d(0, 5, 0), new Point3d(10, 5, 0))));
        }

        [Fact]
        public void Removing_a_path_s_segments_keeps_the_others()
        {
            var path = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 10, 0), new Point3d(0, 10, 0) });
            // Taking off the first segment leaves the path's other three vertices, starting at
            // (10, 0).
            var rest = path.Remove(new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(10, 0, 0) }));
            Assert.Equal(new[] { new Point3d(10, 0, 0), new Point3d(10, 10, 0), new Point3d(0, 10, 0) }, rest.ToPolyline());
            // Removing a path from itself leaves no points.
            Assert.Equal(0, path.Remove(path).PointCount);
        }

        [Fact]
        public void Lines_are_ordered_along_the_direction()
        {
            var lines = new List<Line>
            {
                new Line(new Point3d(30, 0, 0), new Point3d(30, 10, 0)),
                new Line(new Point3d(10, 0, 0), new Point3d(10, 10, 0)),
                new Line(new Point3d(20, 0, 0), new Point3d(20, 10, 0))
            };
            // The list is sorted in place through ref by position along +X, so the input order 30,
            // 10, 20 becomes 10, 20, 30.
            OrderingOperation.SortLines(ref lines, Vector3d.XAxis);
            Assert.Equal(new[] { 10.0, 20.0, 30.0 }, lines.Select(l => l.From.X));
        }

        [Fact]
        public async Task Sieve_groups_touching_curves_and_sorts_orthogonal_sets()
        {
            var curves = new Curve[]
            {
                new LineCurve(new Point3d(0, 0, 0), new Point3d(10, 0, 0)),
                new LineCurve(new Point3d(5, -5, 0), new Point3d(5, 5, 0)),
                new LineCurve(new Point3d(100, 0, 0), new Point3d(110, 0, 0))
            };
            // The first two lines cross at (5, 0), and the third, at x 100..110, touches neither,
            // so the groups hold 2 and 1 curves.
            var groups = await curves.GroupByIntersectionAsync();
            Assert.Equal(new[] { 1, 2 }, groups.Select(g => g.Count).OrderBy(c => c));
            // A curve touching only a later hit of the first is in its group too.
            var chain = curves.Take(2).Concat(new Curve[] { new LineCurve(new Point3d(8, -5, 0), new Point3d(8, 5, 0)), new LineCurve(new Point3d(7, 4, 0), new Point3d(20, 4, 0)) });
            Assert.Equal(4, Assert.Single(await chain.GroupByIntersectionAsync()).Count);

            var sets = SieveOperation.SieveMutuallyOrthogonalSets(new List<Line>
            {
                new Line(new Point3d(0, 0, 0), new Point3d(10, 0, 0)),
                new Line(new Point3d(0, 0, 0), new Point3d(0, 10, 0)),
                new Line(new Point3d(0, 5, 0), new Point3d(10, 5, 0))
            });
            var set = Assert.Single(sets);
            Assert.Equal(new[] { 0, 2 }, set.Item1.OrderBy(i => i));
            Assert.Equal(new[] { 1 }, set.Item2);
        }

        [Fact]
        public void Segment_table_builds_layer_paths_and_moves_its_segments()
        {
            // The constructor's names form the layer path prefix for every segment added.
            var table = new SegmentTable(new[] { "图纸", "平面" });
            var square = new Rectangle3d(Plane.WorldXY, 10, 10).ToNurbsCurve();
            // The layer name given here is appended after the prefix.
            table.AddDefaultHatchSegment(square, "填充", Color.Green);
            var segment = Assert.Single(table);
            Assert.Equal(new[] { "图纸", "平面", "填充" }, segment.Layers);
            Assert.Equal("单一颜色", segment.PeldatroHatch.HatchPattern.Name);

            var text = new PeldatroText { PlainText = "1", Plane = Plane.WorldXY };
            table.AddSegment(text, "文字", Color.Black);
            // Translating the segment moves the same PeldatroText instance, so the segment holds
            // the text itself and its plane rises by 5.
            table.Last().Transform(Transform.Translation(0, 0, 5));
            Assert.Equal(5, text.Plane.OriginZ, 6);
        }

        [Fact]
        public void Text_becomes_a_text_entity_on_its_plane()
        {
            // The text is placed on a plane at (100, 200) with height 350, and the entity must
            // keep the string, origin and height.
            var text = "客厅".CreatePeldatroText(new Plane(new Point3d(100, 200, 0), Vector3d.ZAxis), 350);
            var entity = text.GetTextEntity();
            Assert.Equal("客厅", entity.PlainText);
            Assert.Equal(new Point3d(100, 200, 0), entity.Plane.Origin);
            Assert.Equal(350, entity.TextHeight, 6);
        }

        [Fact]
        public void File3dm_resolver_reads_the_curves_and_texts_of_a_layer()
        {
            var file = new File3dm();
            file.AllLayers.Add(new Layer { Name = "轴线" });
            file.AllLayers.Add(new Layer { Name = "其他" });
            // Layers take indices in the order they were added, so the line and text go on the
            // first layer and the circle on the second.
            file.Objects.AddLine(new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new ObjectAttributes { LayerIndex = 0 });
            file.Objects.AddText("A", Plane.WorldXY, 300, "Arial", false, false, new ObjectAttributes { LayerIndex = 0 });
            file.Objects.AddCircle(new Circle(500), new ObjectAttributes { LayerIndex = 1 });

            // The resolver reads the file from its serialized bytes.
            var resolver = new File3dmDrawingElementResolver(file.ToByteArray());
            // The circle on the other layer is left out, so only the 1000-long line comes back.
            var curve = Assert.Single(resolver.GetCurves("轴线"));
            Assert.Equal(1000, curve.PointAtEnd.X, 6);
            Assert.Equal("A", Assert.Single(resolver.GetTextElements("轴线")).Text);
            // An unknown layer name gives an empty result rather than an exception.
            Assert.Empty(resolver.GetCurves("不存在"));
        }
    }
}

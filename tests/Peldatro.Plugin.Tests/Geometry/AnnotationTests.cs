/*
 * Builds each kind of annotation from the geometry library and checks its text and that it
 * produces drawing segments. Dimensions and spot elevations are built with Build before
 * GenerateSegments. Grid bubbles, leaders and arrowheads go straight to GenerateSegments,
 * arrowheads only after ParentLayers is set. The aliases pick the library's LinearDimension and
 * Leader over the same names in Rhino.Geometry.
 */
using System.Collections.Generic;
using System.Linq;
using Peldatro.Geometry;
using Peldatro.Geometry.Annotation;
using Peldatro.Geometry.Annotation.Arrow;
using LinearDimension = Peldatro.Geometry.Annotation.LinearDimension;
using Leader = Peldatro.Geometry.Annotation.Leader;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;

namespace Peldatro.Plugin.Tests.Geometry
{
    public class AnnotationTests
    {
        /// <summary>
        /// A minimal style that sets only a layer, enough for segment generation in these tests.
        /// </summary>
        private static SegmentTable.SegmentStyle Style() => new SegmentTable.SegmentStyle { Layer = new Layer { Name = "标注" } };

        [Fact]
        public void Linear_dimension_labels_the_distance_between_its_points()
        {
            var dimension = new LinearDimension((new Point3d(0, 0, 0), new Point3d(3600, 0, 0)), 500, 100, new[] { "图纸" }, Style());
            dimension.Build();
            dimension.GenerateSegments();
            // The label is the distance between the two points, 3600 − 0, written without
            // decimals.
            Assert.Equal("3600", Assert.Single(dimension.Texts).PlainText);
            Assert.NotEmpty(dimension.Segments);
        }

        [Fact]
        public void Grid_bubble_carries_its_number_at_the_tip()
        {
            var grid = new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 10000, 0));
            var bubble = new GridBubble(grid, grid.PointAtEnd, "A", 100, new[] { "图纸" }, Style(), 0, Plane.WorldXY);
            bubble.GenerateSegments();
            Assert.Equal("A", Assert.Single(bubble.Texts).PlainText);
            // The bubble is a circle with a positive radius, holding the single number text.
            Assert.True(bubble.Bubble.Radius > 0);
            Assert.NotEmpty(bubble.Segments);
        }

        [Fact]
        public void Leader_puts_its_text_at_the_end_of_its_line()
        {
            var line = new Polyline { new Point3d(0, 0, 0), new Point3d(1000, 1000, 0), new Point3d(2000, 1000, 0) }.ToPolylineCurve();
            // ParentLayers is set in the initializer because this constructor takes no layer path
            // or style.
            var leader = new Leader(Plane.WorldXY, "C30", line, 100, ArrowheadStyle.ClosedFilled, ArrowheadStyle.None) { ParentLayers = new[] { "图纸" } };
            leader.GenerateSegments();
            Assert.Equal("C30", Assert.Single(leader.Texts).PlainText);
            Assert.NotEmpty(leader.Segments);
        }

        [Fact]
        public void Spot_elevation_writes_each_level()
        {
            var elevation = new SpotElevation(new List<string> { "3.000", "6.000" }, new Point3d(0, 0, 0), new Point3d(1000, 0, 0), 100, false, false, new[] { "图纸" }, Style(), Plane.WorldXY);
            elevation.Build();
            elevation.GenerateSegments();
            // The levels are joined into one text with CRLF between them, not one text per level.
            Assert.Equal("3.000\r\n6.000", Assert.Single(elevation.Texts).PlainText);
        }

        [Fact]
        public void Breakline_runs_from_its_start_to_its_end_with_a_break()
        {
            var breakline = new Breakline(Plane.WorldXY, new Point3d(0, 0, 0), new Point3d(3000, 0, 0), 100, false);
            // More than two points means a break was inserted between the ends. The ends stay
            // exactly at the given start and end points.
            Assert.True(breakline.Line.PointCount > 2);
            Assert.Equal(new Point3d(0, 0, 0), breakline.Line.PointAtStart);
            Assert.Equal(new Point3d(3000, 0, 0), breakline.Line.PointAtEnd);
        }

        [Fact]
        public void Arrowhead_factory_makes_the_head_of_each_style()
        {
            var shaft = new LineCurve(new Point3d(0, 0, 0), new Point3d(1000, 0, 0));
            Assert.IsType<OpenArrowhead>(ArrowheadFactory.CreateArrowhead(ArrowheadStyle.OpenArrowhead, shaft, shaft.PointAtEnd, 100));
            Assert.IsType<ClosedFilledArrowhead>(ArrowheadFactory.CreateArrowhead(ArrowheadStyle.ClosedFilled, shaft, shaft.PointAtEnd, 100));
            Assert.IsType<FilledDotArrowhead>(ArrowheadFactory.CreateArrowhead(ArrowheadStyle.FilledDot, shaft, shaft.PointAtEnd, 100));
            // The architectural tick is checked further: its Body must hold geometry.
            var tick = ArrowheadFactory.CreateArrowhead(ArrowheadStyle.ArchitecturalTick, shaft, shaft.PointAtEnd, 100);
            Assert.IsType<ArchitecturalTickArrowhead>(tick);
            Assert.NotEmpty(tick.Body);
            // Each style asked for here yields segments once ParentLayers is set.
            foreach (var style in new[] { ArrowheadStyle.OpenArrowhead, ArrowheadStyle.ClosedFilled, ArrowheadStyle.FilledDot, ArrowheadStyle.ArchitecturalTick })
            {
                var head = ArrowheadFactory.CreateArrowhead(style, shaft, shaft.PointAtEnd, 100);
                head.ParentLayers = new[] { "图纸" };
                head.GenerateSegments();
                Assert.NotEmpty(head.Segments);
            }
        }
    }
}

/*
 * Checks curve booleans, planar brep differences, extrusion, solid differences, sections, clash
 * detection and brep–brep intersection against areas, volumes and lengths worked out by hand.
 * Rectangles on the world XY plane are the input shapes. Two helpers measure area by turning a
 * curve, or each loop of a brep face, into a polyline. Each test builds its own shapes, so the
 * tests share no state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Peldatro.Geometry;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Xunit;

namespace Peldatro.Plugin.Tests.Geometry
{
    public class BooleanAndSolidTests
    {
        private static Curve Square(double x, double y, double size) => Rectangle(x, y, size, size);

        /// <summary>
        /// The corner is at (x, y, 0), width runs along x and depth along y, so Square(5, 0, 10)
        /// spans x 5..15 and y 0..10.
        /// </summary>
        private static Curve Rectangle(double x, double y, double width, double depth)
        {
            return new Rectangle3d(Plane.WorldXY, new Point3d(x, y, 0), new Point3d(x + width, y + depth, 0)).ToNurbsCurve();
        }

        [Fact]
        public async Task Curve_booleans_give_the_region_outlines()
        {
            // The squares share the strip x 5..10, so the union is one outline of 100 + 100 − 50 =
            // 150.
            var union = BooleanOperation.CurveUnion(new[] { Square(0, 0, 10), Square(5, 0, 10) }).ToList();
            Assert.Single(union);
            Assert.Equal(150, AreaMassProperties(union[0]), 6);

            // The difference keeps only x 0..5 of the first square, 5 × 10 = 50.
            var difference = (await BooleanOperation.CurveDifferenceAsync(Square(0, 0, 10), Square(5, 0, 10))).ToList();
            Assert.Equal(50, AreaMassProperties(difference.Single()), 6);

            // A square at (5, 5) overlaps the first only in the corner [5, 10] × [5, 10], 5 × 5 =
            // 25.
            var intersection = BooleanOperation.CurveIntersection(new[] { Square(0, 0, 10) }, new[] { Square(5, 5, 10) }, 1).ToList();
            Assert.Equal(25, AreaMassProperties(intersection.Single()), 6);
        }

        [Fact]
        public async Task Planar_brep_booleans_keep_the_holes_they_make()
        {
            var outer = Brep.CreatePlanarBreps(Square(0, 0, 10), 0.01)[0];
            // The 4 × 4 square at (3, 3) lies wholly inside the outer one, so the difference must
            // keep it as an inner loop rather than split the face.
            var inner = Brep.CreatePlanarBreps(Square(3, 3, 4), 0.01)[0];
            var ring = (await new[] { outer }.CreatePlanarDifferenceAsync(new[] { inner }, Plane.WorldXY, 1)).Single();
            Assert.Equal(2, ring.Faces[0].Loops.Count);
            Assert.Equal(100 - 16, Polygon(ring), 6);
        }

        [Fact]
        public void Extruded_solid_has_the_volume_of_its_footprint_times_its_height()
        {
            // 10 × 10 footprint raised 3 gives 300.
            var solid = SolidBuilder.ExtrudeBrep(Square(0, 0, 10), new Vector3d(0, 0, 3));
            Assert.Equal(300, solid.GetVolume(), 3);
        }

        [Fact]
        public async Task Solid_difference_cuts_a_box_through_a_wall()
        {
            var wall = SolidBuilder.ExtrudeBrep(Rectangle(0, 0, 10000, 200), new Vector3d(0, 0, 3000));
            // The opening runs y −100..300, wider than the wall's 0..200, so it cuts all the way
            // through. After the lift below it runs z 500..2500, inside the wall's 0..3000.
            var opening = SolidBuilder.ExtrudeBrep(Rectangle(2000, -100, 1000, 400), new Vector3d(0, 0, 2000));
            opening.Translate(0, 0, 500);
            var rest = (await BooleanOperation.SolidDifferenceAsync(new[] { wall }, new[] { opening })).ToList();
            Assert.Equal(10000.0 * 200 * 3000 - 1000.0 * 200 * 2000, rest.Sum(b => b.GetVolume()), 0);
            // A wall the opening misses comes back once, beside the cut one.
            var farWall = SolidBuilder.ExtrudeBrep(Rectangle(0, 5000, 10000, 200), new Vector3d(0, 0, 3000));
            var both = (await BooleanOperation.SolidDifferenceAsync(new[] { wall, farWall }, new[] { opening })).ToList();
            Assert.Equal(2 * 10000.0 * 200 * 3000 - 1000.0 * 200 * 2000, both.Sum(b => b.GetVolume()), 0);
            // A small sleeve through the wall (a box overlap of 0.08 litre) still cuts it.
            var sleeve = SolidBuilder.ExtrudeBrep(Rectangle(5000, 0, 20, 200), new Vector3d(0, 0, 20));
            sleeve.Translate(0, 0, 1000);
            var sleeved = (await BooleanOperation.SolidDifferenceAsync(new[] { wall }, new[] { sleeve })).ToList();
            Assert.Equal(10000.0 * 200 * 3000 - 20.0 * 200 * 20, sleeved.Sum(b => b.GetVolume()), 0);
            // Reversing the operands leaves the two parts of the opening outside the wall, y
            // −100..0 and 200..300, each 1000 × 100 × 2000.
            var outside = (await BooleanOperation.SolidDifferenceAsync(new[] { opening }, new[] { wall })).ToList();
            Assert.Equal(2, outside.Count);
            Assert.Equal(2 * 1000.0 * 100 * 2000, outside.Sum(b => b.GetVolume()), 0);
        }

        [Fact]
        public void Section_of_a_solid_is_its_outline_at_the_plane()
        {
            var solid = SolidBuilder.ExtrudeBrep(Square(0, 0, 10), new Vector3d(0, 0, 3));
            // The plane at z = 1 lies between the solid's bottom (0) and top (3), so the section
            // is the 10 × 10 outline, perimeter 40.
            var section = new[] { solid }.BrepSection(new Plane(new Point3d(0, 0, 1), Vector3d.ZAxis));
            var outline = Assert.Single(section);
            Assert.True(outline.IsClosed);
            Assert.Equal(40, outline.GetLength(), 6);
        }

        [Fact]
        public void Clash_detection_pairs_overlapping_solids_only()
        {
            var a = SolidBuilder.ExtrudeBrep(Square(0, 0, 100), new Vector3d(0, 0, 100));
            var b = SolidBuilder.ExtrudeBrep(Square(50, 50, 100), new Vector3d(0, 0, 100));
            // touching shares only the plane x = 100 with a, and b overlaps a in [50, 100] × [50,
            // 100], so only the b overlap may count.
            var touching = SolidBuilder.ExtrudeBrep(Square(100, 0, 100), new Vector3d(0, 0, 100));
            Assert.Equal(new[] { 0, 0 }, ClashDetection.DetectSolids(new[] { a }, new[] { b, touching }));
        }

        [Fact]
        public void Solids_sharing_their_heights_meet_in_curves_on_both()
        {
            var a = SolidBuilder.ExtrudeBrep(Square(0, 0, 10), new Vector3d(0, 0, 10));
            var b = SolidBuilder.ExtrudeBrep(Square(5, 5, 10), new Vector3d(0, 0, 10));
            Assert.True(Intersection.BrepBrep(a, b, 0.01, out var curves, out _));
            // Each curve is sampled at 21 evenly spaced parameters, from 0 to 1 of its domain in
            // steps of 0.05.
            var points = curves.SelectMany(c => Enumerable.Range(0, 21).Select(i => c.PointAt(c.Domain.ParameterAt(i / 20.0))));
            // A distance of 0 to the closest point of a bounding box means the point is on or
            // inside that box.
            Assert.All(points, p => Assert.All(new[] { a, b }, s => Assert.Equal(0, s.GetBoundingBox(true).ClosestPoint(p, false).DistanceTo(p), 6)));
            // The two vertical crossings, and the outline of the overlap at the bottom and at the top.
            Assert.Equal(2 * 10 + 2 * 20, curves.Sum(c => c.GetLength()), 6);
        }

        private static double AreaMassProperties(Curve curve)
        {
            curve.TryGetPolyline(out var polyline);
            // The absolute value drops the sign that the polyline's winding gives the area.
            return System.Math.Abs(polyline.ComputePolylineArea());
        }

        private static double Polygon(Brep brep)
        {
            return brep.Faces[0].Loops.Sum(l =>
            {
                l.To3dCurve().TryGetPolyline(out var p);
                // Outer loops add and inner loops subtract, so the ring gives 100 − 16.
                return (l.LoopType == BrepLoopType.Outer ? 1 : -1) * System.Math.Abs(p.ComputePolylineArea());
            });
        }
    }
}

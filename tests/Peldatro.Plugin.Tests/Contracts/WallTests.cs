/*
 * Round-trips a wall. The input builds a WallOutputDto with the same height, left width and base
 * curve, and that output rebuilds a WallInputDto that keeps the Id and curve and supplies an icon.
 */
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Rhino.Geometry;
using Xunit;

namespace Peldatro.Plugin.Tests.Contracts
{
    public class WallTests
    {
        [Fact]
        public void Wall_input_becomes_its_output_and_back()
        {
            var input = new WallInputDto
            {
                Id = 5,
                Height = 2800,
                LeftWidth = 120,
                BaseCurve = new LineCurve(new Point3d(0, 0, 0), new Point3d(3000, 0, 0)),
                Plane = Plane.WorldXY
            };
            var output = Assert.IsType<WallOutputDto>(input.GetWallBaseOutput());
            Assert.Equal(2800, output.Height);
            Assert.Equal(120, output.LeftWidth);
            // The curve end is compared to six decimal places rather than exactly.
            Assert.Equal(3000, output.BaseCurve.PointAtEnd.X, 6);

            var back = Assert.IsType<WallInputDto>(output.GetShapeInput());
            Assert.Equal(5, back.Id);
            Assert.Equal(3000, back.BaseCurve.PointAtEnd.X, 6);
            Assert.NotEmpty(back.Icon);
        }
    }
}

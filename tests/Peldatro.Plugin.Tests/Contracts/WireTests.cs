using MessagePack;
using Peldatro.Abstract;
using Peldatro.Common.MessagePacks;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Rhino.Geometry;
using Xunit;

namespace Peldatro.Plugin.Tests.Contracts
{
    public class WireTests
    {
        [Fact]
        public void Shapes_cross_the_hub_whole_as_their_concrete_type()
        {
            IShapeOutput[] shapes =
            {
                new WallOutputDto { Id = 7, Height = 2800, BaseCurve = new LineCurve(new Point3d(0, 0, 0), new Point3d(3000, 0, 0)) }
            };
            var bytes = MessagePackSerializer.Serialize(shapes, PeldatroMessagePackOptions.SerializerOptions);
            var back = MessagePackSerializer.Deserialize<IShapeOutput[]>(bytes, PeldatroMessagePackOptions.SerializerOptions);
            var wall = Assert.IsType<WallOutputDto>(Assert.Single(back));
            Assert.Equal(7, wall.Id);
            Assert.Equal(2800, wall.Height);
            Assert.Equal(3000, wall.BaseCurve.PointAtEnd.X, 6);
        }
    }
}

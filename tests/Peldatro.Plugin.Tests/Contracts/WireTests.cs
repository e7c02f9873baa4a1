using MessagePack;
using Peldatro.Abstract;
using Peldatro.Common.MessagePacks;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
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

            IShapeInput[] inputs = { new WallInputDto { Id = 8, LeftWidth = 120 }, new WindowInputDTO { Id = 9, Width = 1500, Plane = Plane.WorldXY } };
            var sent = MessagePackSerializer.Deserialize<IShapeInput[]>(MessagePackSerializer.Serialize(inputs, PeldatroMessagePackOptions.SerializerOptions), PeldatroMessagePackOptions.SerializerOptions);
            Assert.Equal(120, Assert.IsType<WallInputDto>(sent[0]).LeftWidth);
            Assert.Equal(1500, Assert.IsType<WindowInputDTO>(sent[1]).Width);
        }
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MessagePack;
using Peldatro.Abstract;
using Peldatro.Common.MessagePacks;
using Peldatro.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos.Copy;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Stair;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;

namespace Peldatro.Plugin.Tests.Contracts
{
    public class WireTests
    {
        [Fact]
        public void Shapes_cross_the_hub_whole_as_their_concrete_type()
        {
            var hatch = new HatchPattern { Name = "ANSI31", FillType = HatchPatternFillType.Lines };
            hatch.AddHatchLine(new HatchLine { Angle = 0.785, Offset = new Vector2d(0, 3.175) });
            var linetype = new Linetype { Name = "Dashed" };
            linetype.AppendSegment(5, true);
            linetype.AppendSegment(2, false);
            var segment = new Segment { Layers = new[] { "建筑", "墙" }, Color = Color.FromArgb(255, 200, 30, 30), PlotColor = Color.Red, HatchPattern = hatch, Linetype = linetype };
            IShapeOutput[] shapes =
            {
                new WallOutputDto { Id = 7, Height = 2800, BaseCurve = new LineCurve(new Point3d(0, 0, 0), new Point3d(3000, 0, 0)), Segments = new List<Segment> { segment } }
            };
            var bytes = MessagePackSerializer.Serialize(shapes, PeldatroMessagePackOptions.SerializerOptions);
            var back = MessagePackSerializer.Deserialize<IShapeOutput[]>(bytes, PeldatroMessagePackOptions.SerializerOptions);
            var wall = Assert.IsType<WallOutputDto>(Assert.Single(back));
            Assert.Equal(7, wall.Id);
            Assert.Equal(2800, wall.Height);
            Assert.Equal(3000, wall.BaseCurve.PointAtEnd.X, 6);
            var drawn = Assert.Single(wall.Segments);
            Assert.Equal(segment.Color, drawn.Color);
            Assert.Equal(Color.Red, drawn.PlotColor);
            Assert.Equal(new[] { "建筑", "墙" }, drawn.Layers);
            Assert.Equal("ANSI31", drawn.HatchPattern.Name);
            Assert.Equal(HatchPatternFillType.Lines, drawn.HatchPattern.FillType);
            Assert.Equal(1, drawn.HatchPattern.HatchLineCount);
            Assert.Equal("Dashed", drawn.Linetype.Name);
            Assert.Equal(7, drawn.Linetype.PatternLength, 6);

            IShapeInput[] inputs =
            {
                new WallInputDto { Id = 8, LeftWidth = 120 }, new WindowInputDTO { Id = 9, Width = 1500, Plane = Plane.WorldXY },
                new CopyInputDTO { Xform = Transform.Translation(0, 6000, 0) },
                new StructFlightInputDTO { SkeletonLine = new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(0, 3000, 1500) }) }
            };
            var sent = MessagePackSerializer.Deserialize<IShapeInput[]>(MessagePackSerializer.Serialize(inputs, PeldatroMessagePackOptions.SerializerOptions), PeldatroMessagePackOptions.SerializerOptions);
            Assert.Equal(120, Assert.IsType<WallInputDto>(sent[0]).LeftWidth);
            Assert.Equal(1500, Assert.IsType<WindowInputDTO>(sent[1]).Width);
            Assert.Equal(Transform.Translation(0, 6000, 0), Assert.IsType<CopyInputDTO>(sent[2]).Xform);
            Assert.Equal(1500, Assert.IsType<StructFlightInputDTO>(sent[3]).SkeletonLine[1].Z, 6);
        }
    }
}

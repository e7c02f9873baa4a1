/*
 * Checks that shapes and inputs sent as interface arrays survive a MessagePack round trip with the
 * project's serializer options, coming back as their concrete types with geometry and drawing
 * styles intact. It also checks that Copy moves the copy while leaving the source as it was. The
 * second test puts a fire-rating list into a door's private field by reflection, so the copy's
 * FireRating can resolve without an HTTP fetch.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using MessagePack;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common.MessagePacks;
using Peldatro.Geometry;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.UserCenter;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Copy;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Stair;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Solid.Application.Contracts.Dtos.WallOpening;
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
            // The segment carries every style member checked afterwards: layer path, display and
            // plot colours, hatch pattern and linetype.
            var segment = new Segment { Layers = new[] { "建筑", "墙" }, Color = Color.FromArgb(255, 200, 30, 30), PlotColor = Color.Red, HatchPattern = hatch, Linetype = linetype };
            IShapeOutput[] shapes =
            {
                new WallOutputDto { Id = 7, Height = 2800, BaseCurve = new LineCurve(new Point3d(0, 0, 0), new Point3d(3000, 0, 0)), Segments = new List<Segment> { segment } }
            };
            // The array is serialized as IShapeOutput[], so the options must record each element's
            // concrete type to deserialize it back into WallOutputDto.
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
            // The linetype's pattern length is the sum of its segments, 5 drawn plus 2 blank,
            // which is 7.
            Assert.Equal(7, drawn.Linetype.PatternLength, 6);

            // There is one input of each kind checked below: a wall, a window, a copy with its
            // transform and a flight with a 3D skeleton line.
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
            // The second skeleton point's height of 1500 shows that the Z coordinate survives, not
            // just the plan position.
            Assert.Equal(1500, Assert.IsType<StructFlightInputDTO>(sent[3]).SkeletonLine[1].Z, 6);
        }

        [Fact]
        public void Copies_keep_their_fetched_lists_and_leave_the_source_alone()
        {
            // The fire ratings as FireRatingTypeGetList leaves them after its fetch.
            var door = new SlideDoorInputDTO { Id = 5, FireRatingTypeName = "FM甲", Plane = Plane.WorldXY };
            // The field is private, so reflection fills it with what a fetch would have left. The
            // name FM甲 then maps to FirstRate, whose Value is 1.
            typeof(SlideDoorInputDTO).GetField("FireRatings", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(door, new List<EnumOptionsItemDto> { new EnumOptionsItemDto { Name = "FM甲", Value = (int)FireRatingType.FirstRate } });
            // A 1000 translation moves the copy's plane origin to x = 1000 and leaves the source
            // at 0. The copied door keeps the list, so its FireRating still resolves.
            var doorCopy = Assert.IsType<SlideDoorInputDTO>(door.Copy(Transform.Translation(1000, 0, 0), false));
            Assert.Equal(FireRatingType.FirstRate, doorCopy.FireRating);
            Assert.Equal(1000, doorCopy.Plane.Origin.X, 6);
            Assert.Equal(0, door.Plane.Origin.X, 6);

            var room = new RoomInputDto { Boundary = new LineCurve(new Point3d(0, 0, 0), new Point3d(10, 0, 0)), RoomTypes = new List<RoomTypeDto> { new RoomTypeDto { Id = 3, Name = "卧室" } } };
            // The room types list comes along with the copy, while the boundary start moves 500
            // along Y.
            var roomCopy = Assert.IsType<RoomInputDto>(room.Copy(Transform.Translation(0, 500, 0), false));
            Assert.Equal("卧室", Assert.Single(roomCopy.RoomTypes).Name);
            Assert.Equal(500, roomCopy.Boundary.PointAtStart.Y, 6);

            var frame = new SolidOpeningFrameOutputDTO
            {
                Segments = new List<Segment> { new Segment { Layers = new[] { "建筑", "门窗", "1F" }, Color = Color.Blue, Geometry = new LineCurve(new Point3d(0, 0, 0), new Point3d(1, 0, 0)) } }
            };
            // Placing the frame on a plane 3000 up lifts the returned segment to z = 3000 and
            // keeps its colour. The frame's own segment stays at z = 0 with 1F as its last layer,
            // so placement works on copies of the segments.
            var placed = Assert.Single(frame.GetOpeningFrameSegments(new Plane(new Point3d(0, 0, 3000), Vector3d.ZAxis), "2F"));
            Assert.Equal(Color.Blue, placed.Color);
            Assert.Equal(3000, placed.Geometry.GetBoundingBox(true).Min.Z, 6);
            Assert.Equal(0, frame.Segments[0].Geometry.GetBoundingBox(true).Min.Z, 6);
            Assert.Equal("1F", frame.Segments[0].Layers.Last());
        }
    }
}

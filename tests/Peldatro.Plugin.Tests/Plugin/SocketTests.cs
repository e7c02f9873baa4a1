using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.Graphics.Services;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Copy;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Input;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Stair;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.User.Application.Contracts.Dtos;
using Rhino.Geometry;
using Peldatro.Plugin.Tests.Contracts;
using Xunit;

namespace Peldatro.Plugin.Tests.Plugin
{
    [Collection("Local application data")]
    public class SocketTests : IDisposable
    {
        private readonly string _home = Path.Combine(Path.GetTempPath(), "peldatro-" + Guid.NewGuid().ToString("N"));
        private readonly int _port;
        private readonly Process _service;

        public SocketTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _home);
            Cookies.SetUserTokenInfo(new UserTokenInfoDto { Token = "t" });
            _service = Loopback.StartService(out _port);
        }

        public void Dispose()
        {
            _service.Kill();
            Directory.Delete(_home, true);
        }

        [Fact]
        public async Task Sketch_and_solid_sockets_commit_and_get_the_service_pushes()
        {
            var sketch = new SketchSocket();
            var changed = new TaskCompletionSource<IShapeOutput[]>();
            sketch.OnChangeShapes += (id, type, from, news, deletes) => changed.TrySetResult(news);
            Assert.True(await sketch.Connect($"http://127.0.0.1:{_port}"));
            Assert.True(sketch.IsConnected);

            var wall = new WallInputDto { Height = 2800, BaseCurve = new LineCurve(new Point3d(0, 0, 0), new Point3d(3000, 0, 0)) };
            await sketch.InvokeCoreAsync("CommitAsync", new object[] { Guid.NewGuid(), "add", "input", new IShapeInput[] { wall }, new IShapeInput[0] });
            var pushed = await Within(changed.Task);
            var output = Assert.IsType<WallOutputDto>(Assert.Single(pushed));
            Assert.NotEqual(0, output.Id);
            Assert.Equal(3000, output.BaseCurve.PointAtEnd.X, 6);

            var list = (IShapeOutput[])await sketch.InvokeCoreAsync("GetListAsync", typeof(IShapeOutput[]), new object[0], default);
            Assert.Equal(output.Id, Assert.Single(list).Id);

            var deleted = new TaskCompletionSource<IShapeOutput[]>();
            sketch.OnDeleteShapes += (_, shapes) => deleted.TrySetResult(shapes);
            await sketch.InvokeCoreAsync("SwitchBuildingAsync", new object[] { 0L, 2L });
            Assert.Equal(output.Id, Assert.Single(await Within(deleted.Task)).Id);

            var solid = new SolidSocket();
            var saved = new TaskCompletionSource<IShapeOutput[]>();
            solid.OnSaveSolids += (_, shapes) => saved.TrySetResult(shapes);
            Assert.True(await solid.Connect($"http://127.0.0.1:{_port}"));
            await solid.InvokeCoreAsync("SwitchBuildingAsync", new object[] { 2L, 2L });
            Assert.Empty(await Within(saved.Task));
            await sketch.Disconnect();
            await solid.Disconnect();
        }

        [Fact]
        public async Task Every_input_kind_comes_back_as_its_output_and_a_kind_without_one_as_an_error()
        {
            var sketch = new SketchSocket();
            var changed = new TaskCompletionSource<IShapeOutput[]>();
            var error = new TaskCompletionSource<string>();
            sketch.OnChangeShapes += (id, type, from, news, deletes) => changed.TrySetResult(news);
            sketch.OnError += (message, isWallBase) => error.TrySetResult(message);
            Assert.True(await sketch.Connect($"http://127.0.0.1:{_port}"));

            // The input kinds that no output maps back to: a base of the three doors, a stair's
            // instance, and what the sheet set's own routes save.
            var noOutput = new[] { typeof(SideDoorInputDTO), typeof(StairInstanceDTO), typeof(CornerRailingInputDto), typeof(SheetInputDTO), typeof(SheetSubSetInputDTO) };
            // Empty, these two can't be put on the wire: a copy's Transform, a camera that fetches
            // its floors as it is read.
            var notSent = new[] { typeof(CopyInputDTO), typeof(VerticalCameraInputDTO) };
            var inputs = ShapeInputTests.LoadableTypes().Where(t => t.Namespace?.Contains(".Application.Contracts") == true && typeof(IShapeInput).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !noOutput.Contains(t) && !notSent.Contains(t) && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (IShapeInput)Activator.CreateInstance(t)).ToArray();
            await sketch.InvokeCoreAsync("CommitAsync", new object[] { Guid.NewGuid(), "add", "input", inputs, new IShapeInput[0] });
            var outputs = await Within(changed.Task);
            Assert.Equal(inputs.Select(i => i.ObjectType), outputs.Select(o => o.ObjectType));
            Assert.All(outputs, o => Assert.NotEqual(0, o.Id));

            await sketch.InvokeCoreAsync("CommitAsync", new object[] { Guid.NewGuid(), "add", "input", new IShapeInput[] { new SheetSubSetInputDTO() }, new IShapeInput[0] });
            Assert.Contains(nameof(SheetSubSetInputDTO), await Within(error.Task));
            await sketch.Disconnect();
        }

        [Fact]
        public async Task An_output_carries_segments_of_its_own_geometry_on_its_kind_layer()
        {
            var sketch = new SketchSocket();
            var changed = new TaskCompletionSource<IShapeOutput[]>();
            sketch.OnChangeShapes += (id, type, from, news, deletes) => changed.TrySetResult(news);
            Assert.True(await sketch.Connect($"http://127.0.0.1:{_port}"));

            var wall = new WallInputDto { Height = 2800, BaseCurve = new LineCurve(new Point3d(0, 0, 0), new Point3d(3000, 0, 0)) };
            await sketch.InvokeCoreAsync("CommitAsync", new object[] { Guid.NewGuid(), "add", "input", new IShapeInput[] { wall }, new IShapeInput[0] });
            var segment = Assert.Single(Assert.Single(await Within(changed.Task)).Segments);
            Assert.Equal(3000, ((Curve)segment.Geometry).PointAtEnd.X, 6);
            Assert.Equal(new[] { PeldatroObjectType.Wall.ToString() }, segment.Layers);
            await sketch.Disconnect();
        }

        [Fact]
        public async Task An_import_copies_the_chosen_floors_of_another_building_with_new_ids()
        {
            var sketch = new SketchSocket();
            var changed = new TaskCompletionSource<IShapeOutput[]>();
            var imported = new TaskCompletionSource<IShapeOutput[]>();
            sketch.OnChangeShapes += (id, type, from, news, deletes) => changed.TrySetResult(news);
            sketch.OnNewShapes += (_, shapes) => imported.TrySetResult(shapes);
            Assert.True(await sketch.Connect($"http://127.0.0.1:{_port}"));

            await sketch.InvokeCoreAsync("SwitchBuildingAsync", new object[] { 0L, 7L });
            await Within(imported.Task);
            imported = new TaskCompletionSource<IShapeOutput[]>();
            var walls = new IShapeInput[]
            {
                new WallInputDto { TypicalFloorId = 71, BaseCurve = new LineCurve(new Point3d(0, 0, 0), new Point3d(3000, 0, 0)) },
                new WallInputDto { TypicalFloorId = 72, BaseCurve = new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 3000, 0)) }
            };
            await sketch.InvokeCoreAsync("CommitAsync", new object[] { Guid.NewGuid(), "add", "input", walls, new IShapeInput[0] });
            var source = (WallOutputDto)(await Within(changed.Task))[1];
            await sketch.InvokeCoreAsync("SwitchBuildingAsync", new object[] { 7L, 8L });
            await Within(imported.Task);
            imported = new TaskCompletionSource<IShapeOutput[]>();

            var import = new ImportBuildingInputDTO { BuildingId = 7, CopyTypicalFloors = new List<CopyTypicalFloor> { new CopyTypicalFloor { SrcTypicalFloorId = 72, DestinationTypicalFloorId = 81, DestinationTypicalFloorName = "2F" } } };
            await sketch.InvokeCoreAsync("ImportBuildingAsync", new object[] { import });
            var copy = Assert.IsType<WallOutputDto>(Assert.Single(await Within(imported.Task)));
            Assert.NotEqual(source.Id, copy.Id);
            Assert.Equal((81L, "2F", 8L), (copy.TypicalFloorId, copy.TypicalFloorName, copy.BuildingId));
            Assert.Equal(3000, copy.BaseCurve.PointAtEnd.Y, 6);
            var list = (IShapeOutput[])await sketch.InvokeCoreAsync("GetListAsync", typeof(IShapeOutput[]), new object[0], default);
            Assert.Equal(copy.Id, Assert.Single(list).Id);
            await sketch.Disconnect();
        }

        private static async Task<T> Within<T>(Task<T> task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(20000)));
            return await task;
        }
    }
}

/*
 * Drives SketchSocket and SolidSocket against a local service started by Loopback.StartService,
 * and checks commits, queries and the pushes each socket raises as events. The constructor
 * redirects XDG_DATA_HOME and stores a token through Cookies before it starts the service. Dispose
 * kills the process and deletes the folder. Each event is caught by a TaskCompletionSource
 * subscribed before the call that triggers it, and Within bounds every wait.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Peldatro.Abstract;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.Graphics.Services;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.User.Application.Contracts.Dtos;
using Rhino.Geometry;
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
            // StartService returns the process and reports the port to connect to through the out
            // parameter.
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
            // TrySetResult keeps only the first push and ignores any later one.
            sketch.OnChangeShapes += (id, type, from, news, deletes) => changed.TrySetResult(news);
            Assert.True(await sketch.Connect($"http://127.0.0.1:{_port}"));
            Assert.True(sketch.IsConnected);

            var wall = new WallInputDto { Height = 2800, BaseCurve = new LineCurve(new Point3d(0, 0, 0), new Point3d(3000, 0, 0)) };
            // The arguments are a new GUID, two strings, the wall to add, and an empty array of
            // shapes to delete.
            await sketch.InvokeCoreAsync("CommitAsync", new object[] { Guid.NewGuid(), "add", "input", new IShapeInput[] { wall }, new IShapeInput[0] });
            var pushed = await Within(changed.Task);
            var output = Assert.IsType<WallOutputDto>(Assert.Single(pushed));
            // The pushed output carries an Id set by the service, so it is not the default 0.
            Assert.NotEqual(0, output.Id);
            Assert.Equal(3000, output.BaseCurve.PointAtEnd.X, 6);

            var list = (IShapeOutput[])await sketch.InvokeCoreAsync("GetListAsync", typeof(IShapeOutput[]), new object[0], default);
            Assert.Equal(output.Id, Assert.Single(list).Id);

            var deleted = new TaskCompletionSource<IShapeOutput[]>();
            sketch.OnDeleteShapes += (s, shapes) => deleted.TrySetResult(shapes);
            // After the building switch, the one committed wall comes back through OnDeleteShapes.
            await sketch.InvokeCoreAsync("SwitchBuildingAsync", new object[] { 0L, 2L });
            Assert.Equal(output.Id, Assert.Single(await Within(deleted.Task)).Id);

            var solid = new SolidSocket();
            var saved = new TaskCompletionSource<IShapeOutput[]>();
            solid.OnSaveSolids += (s, shapes) => saved.TrySetResult(shapes);
            Assert.True(await solid.Connect($"http://127.0.0.1:{_port}"));
            await solid.InvokeCoreAsync("SwitchBuildingAsync", new object[] { 2L, 2L });
            // After its own switch, the solid socket's save push arrives with no solids.
            Assert.Empty(await Within(saved.Task));
            await sketch.Disconnect();
            await solid.Disconnect();
        }

        private static async Task<T> Within<T>(Task<T> task)
        {
            // The test fails if the task has not finished within 20 seconds, rather than hanging.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(20000)));
            return await task;
        }
    }
}

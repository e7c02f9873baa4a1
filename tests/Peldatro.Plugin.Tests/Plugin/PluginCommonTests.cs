/*
 * Checks the plugin's local storage of login data and of the open user and project context, the
 * default polygon section built from that context, snapping a picked point along a curve, and the
 * Serilog sink that writes to Rhino's command line. The constructor points XDG_DATA_HOME at a
 * fresh temporary folder for each test. Dispose restores the earlier value and deletes the folder,
 * so files written by Cookies and UserLogInfos do not carry over. The section test relies on
 * calling SetInfos earlier in the same test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Peldatro.Extension;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Extensions;
using Rhino.Geometry;
using Peldatro.User.Application.Contracts.Dtos;
using Rhino;
using Serilog;
using Xunit;

namespace Peldatro.Plugin.Tests.Plugin
{
    // Both classes point XDG_DATA_HOME at their own folder, so they do not run side by side.
    [Collection("Local application data")]
    public class PluginCommonTests : IDisposable
    {
        /// <summary>
        /// A new GUID is taken per instance, and xUnit creates a new instance for every test.
        /// </summary>
        private readonly string _home = Path.Combine(Path.GetTempPath(), "peldatro-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The earlier value is saved before the constructor changes it. If it is null, Dispose
        /// removes the variable instead of restoring it.
        /// </summary>
        private readonly string _oldHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public PluginCommonTests()
        {
            // The code keeps its files in the user's local application data folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _home);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldHome);
            if (Directory.Exists(_home))
            {
                Directory.Delete(_home, true);
            }
        }

        [Fact]
        public void Cookies_keep_the_token_and_the_last_five_accounts()
        {
            Cookies.SetUserTokenInfo(new UserTokenInfoDto { Token = "t1" });
            // Six accounts, user0 to user5, are added, and then user5 again with a new password.
            // The oldest, user0, drops out, and the repeat replaces the earlier user5 instead of
            // adding a sixth entry.
            for (var i = 0; i < 6; i++)
            {
                Cookies.AddLoginInfo(new UserLoginInput { Account = "user" + i, Password = "p" });
            }

            Cookies.AddLoginInfo(new UserLoginInput { Account = "user5", Password = "new" });
            Assert.Equal("t1", Cookies.GetUserTokenInfo().Token);
            Assert.Equal(new[] { "user1", "user2", "user3", "user4", "user5" }, Cookies.GetUserLoginInputs().Select(u => u.Account));
            Assert.Equal("new", Cookies.GetLastUserLoginInput().Password);
            // The cookie file is written under PeldatroCloud inside the redirected data home.
            Assert.True(File.Exists(Path.Combine(_home, "PeldatroCloud", "cookies")));
        }

        [Fact]
        public void User_log_infos_read_back_what_was_kept()
        {
            // Before anything is kept, the user name reads back as the text "null", not a null
            // reference.
            Assert.Equal("null", UserLogInfos.GetInfos().UserName);
            UserLogInfos.SetInfos(new UserLogInfos(3, "张三", 4, "项目", 5, "1#楼", true));
            var infos = UserLogInfos.GetInfos();
            Assert.Equal("张三", infos.UserName);
            Assert.Equal(5, infos.BuildingId);
        }

        [Fact]
        public async Task A_new_polygon_section_is_a_new_one_of_the_open_building()
        {
            UserLogInfos.SetInfos(new UserLogInfos(3, "张三", 4, "项目", 5, "1#楼", true));
            // The section's BuildingId of 5 comes from the context kept by SetInfos just above.
            var section = await PolygonGraphicsService.GetDefault("");
            // Id 0: saving it adds a section instead of overwriting an existing one.
            Assert.Equal(0, section.Id);
            Assert.Equal(5, section.BuildingId);
            Assert.Equal(50, section.LeftWidth);
        }

        [Fact]
        public void Picked_point_snaps_to_fifty_unit_steps_from_the_nearer_end()
        {
            var curve = new LineCurve(new Point3d(0, 0, 0), new Point3d(1020, 0, 0));
            Assert.Equal(new Point3d(150, 0, 0), curve.ClosestFiftyPoint(new Point3d(163, 40, 0)));
            Assert.Equal(new Point3d(870, 0, 0), curve.ClosestFiftyPoint(new Point3d(880, -10, 0)));
        }

        [Fact]
        public void Log_goes_to_the_command_line()
        {
            // RhinoLog is plugged in as a Serilog sink. The rendered message, with Step filled in
            // as 1, must end the last command-history line.
            using var logger = new LoggerConfiguration().WriteTo.Sink(new RhinoLog()).CreateLogger();
            logger.Information("插件初始化 {Step}", 1);
            Assert.EndsWith("插件初始化 1", RhinoApp.CommandHistory.Last());
        }
    }
}

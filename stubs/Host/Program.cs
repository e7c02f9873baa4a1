// Example host (see README.md, "Start"): does the host's part on the host stand-in and no more. It
// saves a log-in as the sign-in program would (a token and project 1 with its buildings, user 1 in
// building 1), loads the plug-in assembly, creates ArchitecturePlugin, calls its OnLoad and
// CreateCommands as the host does (the services' addresses come from the settings in
// Host.exe.config) and prints the commands it registered; given a command name and points, it runs
// that command with the points scripted into GetPoint and prints the document's objects and the
// command line.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Rhino;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.PlugIns;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Host.exe <Peldatro.Plugin.dll> [<command> [x,y,z ...]]");
                return 2;
            }

            var assembly = Assembly.LoadFrom(args[0]);
            SaveLogIn(assembly);
            var type = assembly.GetType("Peldatro.Plugin.Architecture.ArchitecturePlugin", true);
            PlugIn plugIn;
            try
            {
                plugIn = PlugIn.Load(type, out var result, out var message);
                Console.WriteLine($"Loaded {type.Name}: {result} {message}");
            }
            catch (Exception e)
            {
                Console.WriteLine($"Loading {type.Name} failed: {e.GetBaseException().Message}");
                return 1;
            }

            Console.WriteLine($"Gateway: {assembly.GetType("Peldatro.Common.PeldatroCommunication", true).GetProperty("GatewayHost").GetValue(null)}");

            Console.WriteLine($"{plugIn.Commands.Count} commands: {string.Join(", ", plugIn.Commands.Select(c => c.EnglishName))}");
            if (args.Length < 2)
            {
                return 0;
            }

            var points = args.Skip(2).Select(a => a.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .Select(v => (object)new Point3d(v[0], v[1], v.Length > 2 ? v[2] : 0)).ToArray();
            InputScript.Enqueue(points);
            var history = RhinoApp.CommandHistory.Count;
            var commandResult = RhinoApp.ExecuteCommand(RhinoDoc.ActiveDoc, args[1]);
            Console.WriteLine($"{args[1]}: {commandResult}");
            foreach (var rhinoObject in RhinoDoc.ActiveDoc.Objects)
            {
                Console.WriteLine($"object {rhinoObject.Id}: {rhinoObject.Geometry?.GetType().Name} on layer {rhinoObject.Attributes.LayerIndex}");
            }

            RhinoApp.CommandHistory.Skip(history).ToList().ForEach(line => Console.WriteLine($"command line: {line}"));
            return commandResult == Rhino.Commands.Result.Success ? 0 : 1;
        }

        /// <summary>
        /// What the sign-in program leaves for the plug-in, through the plug-in's own Cookies and
        /// UserLogInfos: the token every render object reads with the project and its buildings
        /// (those of building.json, which the services stand-in serves), and the user, project and
        /// building the workspace opens (the first).
        /// </summary>
        private static void SaveLogIn(Assembly plugin)
        {
            var tokenType = plugin.GetType("Peldatro.User.Application.Contracts.Dtos.UserTokenInfoDto", true);
            var token = Activator.CreateInstance(tokenType);
            tokenType.GetProperty("Token").SetValue(token, "example-host");
            var projectType = plugin.GetType("Peldatro.Project.Application.Contracts.Dtos.ProjectDto", true);
            var project = JsonConvert.DeserializeObject(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "building.json")), projectType);
            plugin.GetType("Peldatro.Plugin.Common.Cookies", true).GetMethod("SetCookies", new[] { tokenType, projectType }).Invoke(null, new[] { token, project });
            object Read(object dto, string name) => dto.GetType().GetProperty(name).GetValue(dto);
            var buildings = ((IEnumerable)Read(project, "Buildings")).Cast<object>().ToList();
            var infosType = plugin.GetType("Peldatro.Plugin.Common.UserLogInfos", true);
            var infos = Activator.CreateInstance(infosType, 1L, "example", Read(project, "Id"), Read(project, "Name"), Read(buildings[0], "Id"), Read(buildings[0], "Name"), true);
            infosType.GetMethod("SetInfos").Invoke(null, new[] { infos });
            Console.WriteLine($"Log-in saved: user 1, project {Read(project, "Id")} ({string.Join(", ", buildings.Select(b => Read(b, "Name")))}), building {Read(buildings[0], "Id")} open");
        }
    }
}

// Stand-in for the host program's side of RhinoCommon (Rhino.RhinoApp, Rhino.PlugIns.PlugIn,
// Rhino.Commands.Command), which Rhino3dm does not hold (see README.md, "Stand-ins"). It loads a
// plug-in and runs its commands as the host does; the command line is the process's console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rhino.Commands;
using Rhino.PlugIns;
using Rhino.UI;

namespace Rhino
{
    public static class RhinoApp
    {
        private static readonly List<string> _history = new List<string>();

        public delegate void KeyboardHookEvent(int key);

        public static event KeyboardHookEvent KeyboardEvent;

        public static event EventHandler EscapeKeyPressed;

        public static ToolbarFileCollection ToolbarFiles { get; } = new ToolbarFileCollection();

        /// <summary>
        /// What the plug-in wrote to the command line.
        /// </summary>
        public static IReadOnlyList<string> CommandHistory => _history;

        public static void WriteLine(string message)
        {
            _history.Add(message);
            Console.WriteLine(message);
        }

        /// <summary>
        /// There is one thread here: the call runs at once.
        /// </summary>
        public static void InvokeOnUiThread(Delegate method, params object[] args) => method.DynamicInvoke(args);

        public static void InvokeAndWait(Action action) => action();

        public static void ReleaseMouseCapture()
        {
        }

        /// <summary>
        /// Runs a registered command by its English name (a leading '_' or '-' is dropped; the
        /// rest of the script is ignored).
        /// </summary>
        public static bool RunScript(string script, bool echo)
        {
            var name = script.Trim().Split(' ')[0].TrimStart('_', '-', '!');
            return Command.Run(RhinoDoc.ActiveDoc, name) != Result.UnknownCommand;
        }

        public static Result ExecuteCommand(RhinoDoc document, string commandName) => Command.Run(document, commandName.TrimStart('_', '-', '!'));

        /// <summary>
        /// Keys sent to the command line; Escape raises EscapeKeyPressed.
        /// </summary>
        public static void SendKeystrokes(string characters, bool appendReturn)
        {
            foreach (var c in characters)
            {
                if (c == (char)27)
                {
                    EscapeKeyPressed?.Invoke(null, EventArgs.Empty);
                }
                else
                {
                    KeyboardEvent?.Invoke(char.ToUpperInvariant(c));
                }
            }
        }
    }
}

namespace Rhino.PlugIns
{
    public enum PlugInLoadTime
    {
        AtStartup = 1,
        WhenNeeded = 2
    }

    public enum LoadReturnCode
    {
        Success = 1
    }

    public abstract class PlugIn
    {
        private readonly List<Command> _commands = new List<Command>();

        public virtual PlugInLoadTime LoadTime => PlugInLoadTime.WhenNeeded;

        public IReadOnlyList<Command> Commands => _commands;

        /// <summary>
        /// Loads a plug-in as the host does: creates it, calls OnLoad, and on success creates its
        /// commands.
        /// </summary>
        public static PlugIn Load(Type plugInType, out LoadReturnCode result, out string errorMessage)
        {
            var plugIn = (PlugIn)Activator.CreateInstance(plugInType);
            errorMessage = string.Empty;
            result = plugIn.OnLoad(ref errorMessage);
            if (result == LoadReturnCode.Success)
            {
                plugIn.CreateCommands();
            }

            return plugIn;
        }

        protected virtual LoadReturnCode OnLoad(ref string errorMessage) => LoadReturnCode.Success;

        protected virtual void OnShutdown()
        {
        }

        /// <summary>
        /// Creates one of each public command class of the plug-in's assembly that has a public
        /// parameterless constructor.
        /// </summary>
        protected virtual void CreateCommands()
        {
            Type[] types;
            try
            {
                types = GetType().Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types whose base can't be loaded (WPF where there is none) are left out.
                types = e.Types.Where(t => t != null).ToArray();
            }

            foreach (var type in types.Where(IsCommand))
            {
                try
                {
                    RegisterCommand((Command)Activator.CreateInstance(type));
                }
                catch (TargetInvocationException e)
                {
                    RhinoApp.WriteLine($"Unable to create command {type.FullName}: {e.InnerException?.Message}");
                }
            }
        }

        private static bool IsCommand(Type type)
        {
            try
            {
                return type.IsPublic && !type.IsAbstract && typeof(Command).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds a command; one whose English name is taken already is refused.
        /// </summary>
        protected bool RegisterCommand(Command command)
        {
            if (!Command.Register(command))
            {
                RhinoApp.WriteLine($"Unable to register command {command.EnglishName}: the name is taken.");
                return false;
            }

            command.PlugIn = this;
            _commands.Add(command);
            return true;
        }
    }
}

namespace Rhino.Commands
{
    public class CommandEventArgs : EventArgs
    {
        internal CommandEventArgs(Command command, RhinoDoc document, Result result)
        {
            CommandEnglishName = command.EnglishName;
            Document = document;
            CommandResult = result;
        }

        public string CommandEnglishName { get; }

        public RhinoDoc Document { get; }

        public Result CommandResult { get; }
    }

    public abstract class Command
    {
        private static readonly Dictionary<string, Command> _registered = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);
        private static int _running;

        public abstract string EnglishName { get; }

        public PlugIn PlugIn { get; internal set; }

        public static event EventHandler<CommandEventArgs> BeginCommand;

        public static event EventHandler<CommandEventArgs> EndCommand;

        public static bool InCommand() => _running > 0;

        public static Command Find(string englishName) => _registered.TryGetValue(englishName, out var command) ? command : null;

        internal static bool Register(Command command)
        {
            if (string.IsNullOrEmpty(command.EnglishName) || _registered.ContainsKey(command.EnglishName))
            {
                return false;
            }

            _registered.Add(command.EnglishName, command);
            return true;
        }

        /// <summary>
        /// Runs the command of that name as the host does: BeginCommand, RunCommand, EndCommand. A
        /// command that throws fails, and the host reports it on the command line.
        /// </summary>
        internal static Result Run(RhinoDoc document, string englishName)
        {
            var command = Find(englishName);
            if (command == null)
            {
                RhinoApp.WriteLine($"Unknown command: {englishName}");
                return Result.UnknownCommand;
            }

            var result = Result.Failure;
            _running++;
            try
            {
                BeginCommand?.Invoke(command, new CommandEventArgs(command, document, Result.Success));
                result = command.RunCommand(document, RunMode.Interactive);
            }
            catch (Exception e)
            {
                RhinoApp.WriteLine($"Command {englishName} failed: {e}");
            }
            finally
            {
                _running--;
                EndCommand?.Invoke(command, new CommandEventArgs(command, document, result));
            }

            return result;
        }

        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);
    }
}

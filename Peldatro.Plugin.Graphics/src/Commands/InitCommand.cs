/*
 * Command named CheckUi that stores the active document on the shared workspace instance, then
 * asks that instance to initialize its UI.
 */
using Rhino;
using Rhino.Commands;
using Rhino.UI;
using Peldatro.Plugin.UI;

namespace Peldatro.Plugin.Graphics.Commands;

/// <summary>
///     初始化插件的命令
/// </summary>
public class InitCommand : Command
{
    public override string EnglishName => "CheckUi";

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
        Workspace.Instance.RhinoDoc = doc;

        Workspace.Instance.InitUi();
        return Result.Success;
    }
}

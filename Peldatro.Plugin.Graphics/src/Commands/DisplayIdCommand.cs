/*
 * Prompts for a point with one toggle option, then copies the toggle's value into the property
 * window's id display flag and refreshes that window.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input.Custom;
using Rhino.UI;
using Peldatro.Sketch.UI.UserControls;

namespace Peldatro.Plugin.Graphics.Commands;

/// <summary>
///     编辑id显示
/// </summary>
public class DisplayIdCommand : Command
{
    public override string EnglishName => "DisplayId";

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
        var go = new GetPoint();
        var isShow = new OptionToggle(true, new LocalizeStringPair("h", "隐藏"), new LocalizeStringPair("d", "显示"));
        go.AddOptionToggle(new LocalizeStringPair("c", "选择"), ref isShow);
        go.Get();
        // Get's result is not checked, so the toggle applies even after a cancel.
        PropertyWindow.DisplayId = isShow.CurrentValue;
        PropertyWindow.RefreshData();
        return Result.Success;
    }
}

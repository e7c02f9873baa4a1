/*
 * Custom grips for one IGrip, with one PeldatroGrip per key of the IGrip's GripHandlerMap. While
 * grips are dragged, OnDraw keeps the frame's display, calls the handler of each moved grip with
 * its original and current positions, and draws the IGrip's preview geometries. When Rhino asks
 * for the new geometry, GripOver receives all grips. The resulting input is then sent to Workspace
 * if it is a SketchBaseInputDto.
 */
namespace Peldatro.Plugin.Graphics;
public class PeldatroGrips : CustomObjectGrips
{
    private List<PeldatroGrip> _peldatroGrips = new List<PeldatroGrip>();
    private IGrip _grip;
    /// <summary>
    /// Keyed by grip position; exact Point3d keys still match, because each grip's OriginalLocation
    /// is a key copied from this map in AddGrips.
    /// </summary>
    private Dictionary<Point3d, Action<Point3d, Point3d>> _gripHandlerMap;
    /// <summary>
    /// Display of the last drawn frame, kept so OnReset can close it.
    /// </summary>
    private DisplayPipeline _display;
    public PeldatroGrips(IGrip grip)
    {
        _grip = grip;
        _gripHandlerMap = _grip.GripHandlerMap;
        AddGrips();
    }

    protected override void OnDraw(GripsDrawEventArgs args)
    {
        base.OnDraw(args);
        // Updates and previews are drawn only once some grip has a new location.
        if (!NewLocation) return;
        _display = args.Display;
        //更新输入
        UpdateGrips();
        //显示输入
        Preview();
    }

    private void Preview()
    {
        foreach (var geometry in _grip.PreviewGeometries)
        {
            if (geometry is null) continue;
            if (geometry is Hatch hatch)
            {
                _display.DrawHatch(hatch, System.Drawing.Color.Red, System.Drawing.Color.Red);
            }
            else if (geometry is TextEntity text)
            {
                // Text is drawn as light gray 3D text of height 100, centred on its plane;
                // hatches, Breps and curves are drawn in red.
                _display.Draw3dText(text.PlainText, System.Drawing.Color.LightGray, text.Plane, 100, null, false, false, Rhino.DocObjects.TextHorizontalAlignment.Center, Rhino.DocObjects.TextVerticalAlignment.Middle);
            }
            else if (geometry is Brep brep)
            {
                _display.DrawBrepWires(brep, System.Drawing.Color.Red);
            }
            else
            {
                _display.DrawCurve(geometry as Curve, System.Drawing.Color.Red);
            }
        }

    }

    private void AddGrips()
    {
        foreach (var item in _gripHandlerMap)
        {
            var grip = new PeldatroGrip(item.Key);
            AddGrip(grip);
            _peldatroGrips.Add(grip);
        }

    }

    /// <summary>
    /// 修改显示的内容
    /// </summary>
    private void UpdateGrips()
    {
        //有移动的
        foreach (var grip in _peldatroGrips)
        {
            if (!grip.Moved) continue;
            // A handler may be null, in which case the moved grip changes nothing.
            var updateHandler = _gripHandlerMap[grip.OriginalLocation];
            updateHandler?.Invoke(grip.OriginalLocation, grip.CurrentLocation);
        }

    }
    /// <summary>
    /// 关闭指示符
    /// </summary>
    protected override void OnReset()
    {
        base.OnReset();
        _display?.Close();
    }

    protected override GeometryBase NewGeometry()
    {
        // GripOver sees every grip, moved or not, before the input is read back.
        _grip.GripOver(_peldatroGrips.ToArray());
        var input = _grip.Input;
        //提交到web
        if (input is SketchBaseInputDto)
        {
            // The commit is started without awaiting it, and base.NewGeometry supplies the
            // returned geometry.
            Workspace.Instance.CommitInputAsync(input, "update", "input");
        }
        return base.NewGeometry();
    }
}

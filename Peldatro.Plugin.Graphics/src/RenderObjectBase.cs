/*
 * Base for drawing commands that build preview geometry from a shape input and collect points in a
 * loop. The constructor records the command name, registers the instance for its input's object
 * type and applies FieldAttribute defaults to the input. RunCommand clears the previous selection,
 * resets the input and runs OnCommandRun. When _needGetPoint is true, it keeps prompting for
 * points until _stopGetPoint is set or the user cancels. On each drawn frame, _previewGeometries
 * is rebuilt through the subclass's Build and then drawn.
 */
using Peldatro.User.Application.Contracts.Dtos;

namespace Peldatro.Plugin.Graphics;

public abstract class RenderObjectBase : Command
{
    /// <summary>
    /// The command name is the enum member name of Input.ObjectType, or empty when Input is null.
    /// </summary>
    public override string EnglishName
        => Input == null
        ? ""
        : Enum.GetName(
            typeof(PeldatroObjectType),
            Input.ObjectType);

    /// <summary>
    /// The base constructor reads this, so it must already be set by a derived field initializer; a
    /// derived constructor body runs too late.
    /// </summary>
    public abstract IShapeInput Input { get; set; }

    /// <summary>
    /// 是否要获取坐标
    /// </summary>
    protected abstract bool _needGetPoint { get; }
    /// <summary>
    /// 需要绘制的图形
    /// </summary>
    protected List<GeometryBase> _previewGeometries = [];

    /// <summary>
    /// Ends the point loop in RunCommand; reset to false at each run, and set by OnGetPoint when a
    /// point lies in an active copy region.
    /// </summary>
    protected bool _stopGetPoint { get; set; } = false;
    /// <summary>
    /// Arguments of the most recent dynamic-draw frame.
    /// </summary>
    protected GetPointDrawEventArgs _getPointDrawEventArgs;
    protected RenderObjectBase()
    {
        // Runs at every construction, including the instances SetGrip creates.
        Workspace.Instance.Commands.Add(EnglishName);
        // Instances whose name contains Batch are never registered, and an object type already in
        // the map keeps its first instance.
        if (!EnglishName.Contains("Batch") && Input != null && !Workspace.Instance.RenderObjectTypeMap.ContainsKey(Input.ObjectType))
        {
            Workspace.Instance.RenderObjectTypeMap.Add(Input.ObjectType, this);
        }
        // InitInput is virtual, so an override runs before the derived constructor body.
        InitInput();
    }

    /// <summary>
    /// 初始化命令输入
    /// </summary>
    protected virtual void InitInput()
    {
        if (Input == null)
        {
            return;
        }
        // The shared token is read from cookies only while it is still empty.
        if (string.IsNullOrEmpty(Peldatro.Common.PeldatroClientCommunication.Token))
        {
            var tokenInfo = Cookies.GetUserTokenInfo();
            Peldatro.Common.PeldatroClientCommunication.Token = tokenInfo.Token;
        }
        // Only properties marked with FieldAttribute whose default has non-empty text are set; for
        // example, a default of "200" on an int property becomes 200 through Convert.ChangeType.
        var properties = Input.GetType().GetProperties();
        //初始化所有需要预置的命令值
        foreach (var property in properties)
        {
            var attribute = property.GetCustomAttribute<FieldAttribute>();
            if (attribute == null) continue;
            if (attribute.DefaultValue != null && !attribute.DefaultValue.ToString().IsNullOrEmpty())
            {
                object value;
                if (property.PropertyType.IsEnum)
                {
                    // For enum properties, the default's text is parsed as a member name or
                    // number.
                    value = Enum.Parse(property.PropertyType, attribute.DefaultValue.ToString());
                }
                else
                {
                    value = attribute.DefaultValue;
                }
                property.SetValue(Input, Convert.ChangeType(value, property.PropertyType));
            }
        }
    }
    protected virtual void ResolveInput()
    {
        if (Input == null) return;
        //输入值重置了 避免属性配置修改时误更新
        Input.IsDrawn = false;
        Input.Id = 0;

        // Inputs implementing IPropertyWindow open the property panel and show this input there;
        // Dispatcher.Invoke blocks until the WPF thread has done both.
        if (Input is IPropertyWindow propertyWindow)
        {
            var panel_id = typeof(Views.PropertyPanelHost).GUID;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                Rhino.UI.Panels.OpenPanel(panel_id, true);
                PropertyWindow.SetOrigins(new IPropertyWindow[] { propertyWindow });
            });
        }
    }
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
        //清除上个命令选中的物体
        Workspace.Instance.ClearSelectShapes();
       
        //解析输入
        this.ResolveInput();

        // Success is returned when no points are requested; otherwise the result of the last
        // prompt is returned.
        var result = Result.Success;
        // Reset so that a stop left over from an earlier run does not end this one at once.
        _stopGetPoint = false;
        OnCommandRun(doc, mode);
        if (_needGetPoint)
        {
            //获取坐标
            while (!_stopGetPoint)
            {
                // A new prompt is built for each point, with options cleared, Enter not accepted
                // as done and transparent commands off.
                var getPoint = new BaseGetPoint();
                getPoint.ClearCommandOptions();
                getPoint.AcceptCustomMessage(true);
                getPoint.AcceptEnterWhenDone(false);
                getPoint.EnableTransparentCommands(false);
                getPoint.OnGetPointDynamicDraw += GetPoint_OnGetPointDynamicDraw;
                OnBeforeGetPoint(getPoint);
                getPoint.Get();
                result = getPoint.CommandResult();
                // Cancel clears the preview and ends the command; any other result goes on to read
                // the point.
                if (result == Result.Cancel)
                {
                    OnGetPointCancel();
                    return result;
                }

                var point = getPoint.Point();
                // The picked point is moved to the current typical floor's elevation, as the
                // dynamic-draw handler does for the cursor.
                point.Z = Workspace.Instance.CurrentTypicalFloor.Elevation;
                // The success flag is discarded; the loop goes on until _stopGetPoint is set.
                OnGetPoint(point, out var isSuccess); 
            }
        }
        return result;
    }
    /// <summary>
    /// 执行命令
    /// </summary>
    protected virtual void OnCommandRun(RhinoDoc doc, RunMode mode)
    {

    }

    /// <summary>
    /// Each drawn frame passes the frame to both OnMouseMove hooks, then clears the preview list
    /// before Build refills it, so geometry from earlier frames does not pile up.
    /// </summary>
    private void GetPoint_OnGetPointDynamicDraw(object sender, GetPointDrawEventArgs e)
    {
        _getPointDrawEventArgs = e;
        var point = e.CurrentPoint;
        point.Z = Workspace.Instance.CurrentTypicalFloor.Elevation;
        OnMouseMove(e);
        OnMouseMove(point);
        Clear();
        Build();
        Preview(e.Display);
    }

    /// <summary>
    ///  构建需要预览的图形
    /// </summary>
    public abstract void Build(IShapeInput shapeInput);
    /// <summary>
    /// 构建输入
    /// </summary>
    public abstract void Build();

    /// <summary>
    /// This overload receives the cursor point with Z already set to the floor elevation.
    /// </summary>
    protected virtual void OnMouseMove(Point3d point) { }
    protected virtual void OnMouseMove(GetPointDrawEventArgs e) { }
    protected virtual void OnBeforeGetPoint(BaseGetPoint baseGetPoint) { }

    protected virtual void OnGetPoint(Point3d point, out bool isSuccess)
    {
        var typicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
        // Only copy regions that are active and belong to the current typical floor block input.
        var activeCopyRegions = Workspace.Instance.Shapes
            .OfType<CopyOutputDTO>()
            .Where(x => x.TypicalFloorId == typicalFloorId &&
                       x.IsActivate);
        //点是否在区域内
        if (activeCopyRegions.Any(c =>
        {
            // Before each test, the point takes the Z of the region's first vertex, then is
            // checked against the region in the world XY plane with tolerance 1.
            point.Z = c.Region.ToPolyline().First().Z;
            return c.Region.Contains(point, Plane.WorldXY, 1)
                    == PointContainment.Inside;
        }))
        {
            // A point inside any such region shows a message, stops the point loop and reports
            // failure.
            System.Windows.MessageBox.Show("当前区域不允许操作");
            _stopGetPoint = true;
            isSuccess = false;
            return;
        }
        isSuccess = true;

    }

    /// <summary>
    /// 点坐标取消时
    /// </summary>
    protected virtual void OnGetPointCancel()
    {
        Clear();
    }
    /// <summary>
    /// 预览动态块
    /// </summary>
    public virtual void Preview(DisplayPipeline display)
    {
        // A null display draws nothing. Hatches are filled red, text becomes light gray 3D text of
        // height 100, Breps are drawn as red wires, and anything else as a red curve.
        if (display == null) return;
        foreach (var geometry in _previewGeometries)
        {
            if (geometry is null) continue;
            if (geometry is Hatch hatch)
            {
                display.DrawHatch(hatch, System.Drawing.Color.Red, System.Drawing.Color.Red);
            }
            else if (geometry is TextEntity text)
            {
                display.Draw3dText(text.PlainText, System.Drawing.Color.LightGray, text.Plane, 100, null, false, false, Rhino.DocObjects.TextHorizontalAlignment.Center, Rhino.DocObjects.TextVerticalAlignment.Middle);
            }
            else if (geometry is Brep brep)
            {
                display.DrawBrepWires(brep, System.Drawing.Color.Red);
            }
            else
            {
                display.DrawCurve(geometry as Curve, System.Drawing.Color.Red);
            }
        }
    }

    /// <summary>
    /// Called before every rebuild in the dynamic-draw handler and on cancel.
    /// </summary>
    public void Clear()
    {
        _previewGeometries.Clear();
    }
    /// <summary>
    /// Empty hook; SetGrip calls it on each instance it creates.
    /// </summary>
    public virtual void CancelRegisterEvents()
    {
    }
}

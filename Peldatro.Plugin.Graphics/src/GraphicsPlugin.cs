/*
 * Abstract Rhino plug-in base. When it loads at startup, it sends Serilog output to the Rhino
 * command line, hooks Workspace events and initializes Workspace with the host addresses a
 * subclass supplies. Selecting shapes attaches PeldatroGrips to the matching Rhino objects and
 * remembers those objects in _gripObjects. Deselecting later turns off their unselected grips.
 * Sketch connection and reload events both call the subclass's InitDataAsync, and each document
 * change reopens the toolbar.
 */
namespace Peldatro.Plugin.Graphics;

public abstract class GraphicsPlugin : PlugIn, IPeldatroPlugin
{
    /// <summary>
    /// Rhino objects that SetGrip gave custom grips; RemoveGrips turns their grips off and empties
    /// the list.
    /// </summary>
    private List<RhinoObject> _gripObjects = new();
    /// <summary>
    /// 服务名字
    /// </summary>
    protected abstract IEnumerable<string> serviceNames { get; }

    /// <summary>
    /// 网关前缀
    /// </summary>
    protected abstract string _gatewayPrefix { get; }
    /// <summary>
    /// 网关主机
    /// </summary>
    protected abstract string _gatewayHost { get; }
    /// <summary>
    /// 草图服务主机
    /// </summary>
    protected abstract string _sketchHost { get; }
    /// <summary>
    /// 体块服务主机
    /// </summary>
    protected abstract string _solidHost { get; }

    /// <summary>
    /// Web host address, passed to Workspace.Init together with the gateway, sketch and solid
    /// hosts.
    /// </summary>
    protected abstract string _webHost { get; }

    /// <summary>
    /// 初始化工具栏
    /// </summary>
    protected abstract void OpenToolBar();
    /// <summary>
    /// 是否初始化了
    /// </summary>
    private static bool _isInit = false;
    /// <summary>
    /// AtStartup makes Rhino load the plug-in, and so run OnLoad, when Rhino starts.
    /// </summary>
    public override PlugInLoadTime LoadTime => PlugInLoadTime.AtStartup;
    /// <summary>
    /// 是否是普通的绘图 否则表示绘制体块
    /// </summary>
    protected virtual bool IsGeneralDrawing { get; } = false;

    /// <summary>
    /// 加载前执行
    /// </summary>
    public void OnLoad()
    {
        try
        {
            // Every Serilog call in the plug-in, including the Log calls below, goes through
            // RhinoLog to the Rhino command line.
            Log.Logger = new LoggerConfiguration().
            WriteTo.Sink(new RhinoLog()).CreateLogger();
            // These three handlers are added on every OnLoad call, while the two selection
            // handlers below are guarded.
            Workspace.Instance.Reload += Reload;
            Workspace.Instance.DocumentChanged += Instance_DocumentChanged;
            Workspace.Instance.SkectchConnected += Instance_SkectchConnected;
            // _isInit is static, so ShapeSelect and ShapeDeSelect get one subscription per process
            // even if OnLoad runs again or for another subclass.
            if (!_isInit)
            {
                Workspace.Instance.ShapeSelect += Instance_ShapeSelect;
                Workspace.Instance.ShapeDeSelect += Instance_ShapeDeSelect;
                _isInit = true;
            }
            Serilog.Log.Logger.Information("插件初始化");
            // The navigation, property and face-editing panels are registered only when not in
            // general drawing mode; PanelType.PerDoc gives each document its own panel instance.
            if (!IsGeneralDrawing)
            {
                //可伸缩窗口

                Rhino.UI.Panels.RegisterPanel(
                this,
               typeof(Views.NavigationPanelHost),
                "导航",
                Properties.Resources.ab_icon32,
              PanelType.PerDoc
                    );

                Rhino.UI.Panels.RegisterPanel(
                this,
                    typeof(Views.PropertyPanelHost),
                    "属性",
                    Properties.Resources.ab_icon32,
                    PanelType.PerDoc
                    );

                Rhino.UI.Panels.RegisterPanel(
                    this,
                    typeof(Views.BrepEditWindowPanelHost),
                    "面的编辑",
                    Properties.Resources.ab_icon32,
                    PanelType.PerDoc);
            }

            // Init receives the drawing-mode flag and the host strings, in this order, from the
            // subclass's abstract properties.
            Workspace.Instance.Init(IsGeneralDrawing, _gatewayHost, _sketchHost, _solidHost,_webHost, _gatewayPrefix);
            Log.Information("初始化完成");
        }
        catch (Exception ex)
        {
            Log.Error(ex.ToString());
            // Besides the log, the full exception text is written to PluginLoadError.txt in the
            // desktop folder, replacing any earlier content.
            File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "PluginLoadError.txt"), ex.ToString());
        }
    }
    /// <summary>
    /// Grips are removed whenever any object holds them.
    /// </summary>
    private void Instance_ShapeDeSelect(IShapeOutput[] arg1, bool arg2)
    {
        //存在GRIP时才移除
        if (_gripObjects.Count > 0)
        {
            // Skipped when no grips were attached, so a plain deselection does no delayed work.
            RemoveGrips();
        }
    }
    /// <summary>
    /// The caller does not wait for this method. After a 100 ms delay it turns off grips per object
    /// and swallows each object's exceptions. Only if at least one object's grips were turned off
    /// are the sketch view redrawn and the whole list cleared.
    /// </summary>
    private async void RemoveGrips()
    {
        var isOff = false;
        await Task.Delay(100);
        _gripObjects.ForEach(g =>
        {
            try
            {

                // Objects whose grips are still selected keep them on.
                if (!g.GripsSelected)
                {
                    g.GripsOn = false;
                    isOff = true;
                }
            }
            catch { }
        });
        if (isOff)
        {
            Workspace.Instance.SketchView.Redraw();
            _gripObjects.Clear();
        }

    }

    private void Instance_ShapeSelect(IShapeInput[] obj)
    {
        //还原成可编辑的对象
        SetGrip(obj);
    }

    private void SetGrip(IShapeInput[] inputs)
    {
        // Objects from the previous selection are forgotten before new grips are attached.
        _gripObjects.Clear();
        foreach (var item in inputs)
        {
            // The map holds the first RenderObjectBase registered for each object type by its
            // constructor; types with no entry, or whose entry is not an IGrip, get no grips.
            if (Workspace.Instance.RenderObjectTypeMap.TryGetValue(item.ObjectType, out RenderObjectBase? renderObjectBase))
            {
                if (renderObjectBase is IGrip)
                {
                    // A fresh instance of the same command type is created through its
                    // parameterless constructor, which runs the RenderObjectBase constructor
                    // again; it works on a deep copy of the input, so grip edits change the copy
                    // rather than item.
                    var grip = (IGrip)Activator.CreateInstance(renderObjectBase.GetType());
                    grip.Input = item.DeepClone();
                    (grip as RenderObjectBase).CancelRegisterEvents();
                    // One shape can map to several Rhino objects; hatches are skipped, and grips
                    // go only on objects whose geometry equals grip.GripGeometry.
                    var rhinoObjs = Workspace.Instance.GetRhinoObjects(item.Id);
                    foreach (var rhinoObj in rhinoObjs)
                    {
                        try
                        {
                            if (rhinoObj.Geometry is Hatch) continue;
                            if (GeometryBase.GeometryEquals(rhinoObj.Geometry, grip.GripGeometry))
                            {

                                rhinoObj.EnableCustomGrips(new PeldatroGrips(grip));
                                _gripObjects.Add(rhinoObj);
                            }
                        }
                        catch { }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Undo recording is switched off before the subclass's InitDataAsync runs.
    /// </summary>
    private async void Instance_SkectchConnected()
    {
        Workspace.Instance.RhinoDoc.UndoRecordingEnabled = false;
        //获取数据并显示动态块
        await InitDataAsync();
    }
    /// <summary>
    /// Each document change reopens the subclass's toolbar.
    /// </summary>
    protected void Instance_DocumentChanged(RhinoDoc rhinoDoc) => OpenToolBar();
    /// <summary>
    /// 异步初始化数据
    /// </summary>
    protected abstract Task InitDataAsync();
    private async void Reload() => await InitDataAsync();
    public void OnUnload()
    {
    }

    /// <summary>
    /// Rhino's load hook runs the plug-in setup first; since OnLoad catches its own exceptions, the
    /// returned code is the base result.
    /// </summary>
    protected override LoadReturnCode OnLoad(ref string errorMessage)
    {
        OnLoad();
        return base.OnLoad(ref errorMessage);
    }
    protected override void CreateCommands()
    {
        base.CreateCommands();
        // Besides the base commands, five commands are registered here; the two Surface commands
        // are constructed with true.
        RegisterCommand(new Commands.InitCommand());
        RegisterCommand(new Commands.Surface.SideOpenCommand(true));
        RegisterCommand(new Commands.Surface.SlideOpenCommand(true));
        RegisterCommand(new Commands.DisplayIdCommand());
        RegisterCommand(new DrawingCamera.VerticalCameraObject());
    }
}

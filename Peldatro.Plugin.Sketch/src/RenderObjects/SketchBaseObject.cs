/*
 * Base for sketch render objects: it registers each object type once in the plugin's map, listens
 * for workspace input updates, checks the view and discipline before a drawing command runs, and
 * stamps every input with the current building and typical floor before the base class resolves
 * it. Workspace updates are filtered by object type, rebuilt through Build and committed back in
 * one call. The context menu map is rebuilt on every read. CancelRegisterEvents removes the
 * subscription the constructor adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Interfaces;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Rhino;
using Rhino.Commands;

namespace Peldatro.Plugin.Sketch.RenderObjects;

public abstract class SketchBaseObject : RenderObjectBase, IMenu
{
    #region Events

    /// <summary>
    ///     请求停止命令
    /// </summary>
    public static event Action OnStopAnnotator;

    #endregion

    protected Dictionary<MenuView, Action> _menuHandlerMap;

    protected SketchBaseObject()
    {
        // Only the first instance of a given ObjectType goes into the shared map. Later instances
        // of the same type still subscribe to updates, so each one must call CancelRegisterEvents
        // to stop receiving them.
        if (Input != null && IsBuildInputObject)
        {
            if (!SketchPlugin.SketchBaseObjectMap.ContainsKey(Input.ObjectType))
            {
                SketchPlugin.SketchBaseObjectMap.Add(Input.ObjectType, this);
            }

            Workspace.Instance.UpdateInputs += Instance_UpdateInputs;
        }
    }

    public virtual bool IsBuildInputObject => true;

    #region Methods

    public virtual Dictionary<MenuView, Action> MenuHandlerMap
    {
        get
        {
            // The map is rebuilt on each read so the menu follows the current selection. When
            // SetMenuHandlerMap returns early, the previously built map is returned, or null if
            // none was built.
            SetMenuHandlerMap();

            return _menuHandlerMap;
        }
    }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
        // The view check wins. A blocked view shows a message and ends with Success. A hidden
        // discipline asks the user, then either activates it and continues or ends with Cancel.
        var canDrawInView = Navigations.Instance.IsCanDraw();
        var canDrawDiscipline = Navigations.Instance.IsCanDraw(Input.Discipline);

        //当前楼层视口不允许绘制图形
        if (!canDrawInView)
        {
            Workspace.ShowMessage("当前视口不允许绘制图形，请切换到草图或者实体tab再进行操作", "提示", MessageBoxImage.Hand);
            return Result.Success;
        }

        //当前专业不允许绘制图形
        if (!canDrawDiscipline)
        {
            if (Workspace.ShowOptionMessage(Input.Discipline.ToName() + "专业已经隐藏，是否选择激活" + Input.Discipline.ToName() + "?", "提示") == MessageBoxResult.OK)
            {
                Navigations.Instance.Activate(Input.Discipline);
            }
            else
            {
                return Result.Cancel;
            }
        }

        return base.RunCommand(doc, mode);
    }

    public override void CancelRegisterEvents()
    {
        Workspace.Instance.UpdateInputs -= Instance_UpdateInputs;
    }

    /// <summary>
    /// Only entries whose ObjectType matches this object's input are forwarded, but for openings
    /// that SketchPlugin updates with the others of their number; an update with no matching
    /// entries does nothing.
    /// </summary>
    private void Instance_UpdateInputs(Dictionary<IShapeInput, (string Type, object Message)> obj)
    {
        var values = obj.Where(x => x.Key.ObjectType == Input.ObjectType && x.Key is not WallOpeningBaseInputDTO { UpdateWhenSameSN: true }).ToList();
        if (values.Any())
        {
            UpdateInputs(values.ToArray());
        }
    }

    /// <summary>
    ///     更新图元
    /// </summary>
    /// <param name="shapeInputs"></param>
    public virtual void UpdateInputs(params KeyValuePair<IShapeInput, (string Type, object Message)>[] shapeInputs)
    {
        // Every input is built before all of them are committed together, so the workspace
        // receives them in a single "add" call.
        shapeInputs.ForEach(s =>
        {
            Build(s.Key);
        });

        Workspace.Instance.CommitInputAsync(shapeInputs.Select(x => x.Key).ToArray(), "add", "input");
    }

    protected void StopAnnotator()
    {
        OnStopAnnotator?.Invoke();
    }

    protected virtual void SetMenuHandlerMap()
    {
        // No selection, or a first selected shape named 轴网, leaves the existing map unchanged.
        if (Workspace.Instance.SelectedShapes == null || Workspace.Instance.SelectedShapes.Count == 0 || Workspace.Instance.SelectedShapes.First().DisplayName == "轴网")
        {
            return;
        }

        _menuHandlerMap = new Dictionary<MenuView, Action>
        {
            {
                new MenuView
                {
                    EnglishName = "PickUp",
                    DisplayName = "拾取"
                },
                PickupHandler
            }
        };
    }


    public void PickupHandler()
    {
        // The current input is reused with its Id cleared before the command named EnglishName
        // runs again.
        Input.Id = 0;
        RhinoApp.ExecuteCommand(Workspace.Instance.RhinoDoc, EnglishName);
    }

    #endregion

    #region Construct

    public override void Build(IShapeInput input)
    {
    }

    protected override void ResolveInput()
    {
        if (Input is ExtrudableSketchBaseInputDTO extrudableSketchBaseInputDto)
        {
            extrudableSketchBaseInputDto.IsNeedUpdateSolid = true;
            // Example with a current floor height of 3000: a default-height input gets Height
            // 3000. An architecture input with DisplayHeight 0 gets DisplayHeight and BottomHeight
            // of 2950 and TypicalFloorHeight of 3000.
            if (extrudableSketchBaseInputDto.IsDefaultHeight)
            {
                extrudableSketchBaseInputDto.Height = Workspace.Instance.CurrentTypicalFloor.Height;
            }

            if (extrudableSketchBaseInputDto.Discipline == Discipline.Architecture && extrudableSketchBaseInputDto.DisplayHeight == 0)
            {
                extrudableSketchBaseInputDto.DisplayHeight =
                    Workspace.Instance.CurrentTypicalFloor.Height - 50;
                extrudableSketchBaseInputDto.BottomHeight = extrudableSketchBaseInputDto.DisplayHeight;
                extrudableSketchBaseInputDto.TypicalFloorHeight = Workspace.Instance.CurrentTypicalFloor.Height;
            }

            // A stored floor height that no longer matches the current floor is refreshed.
            // Architecture inputs also get display and bottom heights re-derived as floor height
            // minus 50, while other disciplines keep theirs.
            if (extrudableSketchBaseInputDto.TypicalFloorHeight != Workspace.Instance.CurrentTypicalFloor.Height)
            {
                if (extrudableSketchBaseInputDto.Discipline == Discipline.Architecture)
                {
                    extrudableSketchBaseInputDto.TypicalFloorHeight = Workspace.Instance.CurrentTypicalFloor.Height;
                    extrudableSketchBaseInputDto.DisplayHeight = extrudableSketchBaseInputDto.TypicalFloorHeight - 50;
                    extrudableSketchBaseInputDto.BottomHeight = extrudableSketchBaseInputDto.DisplayHeight;
                }
                else
                {
                    extrudableSketchBaseInputDto.TypicalFloorHeight =
                        Workspace.Instance.CurrentTypicalFloor.Height;
                }
            }
        }

        (Input as SketchBaseInputDto).BuildingId = Workspace.Instance.BuildingId;
        (Input as SketchBaseInputDto).TypicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
        (Input as SketchBaseInputDto).TypicalFloorName = Workspace.Instance.CurrentTypicalFloor.Name;
        (Input as SketchBaseInputDto).CopyId = 0;
        (Input as SketchBaseInputDto).SourceSketchId = 0;

        // The floor and building fields, with CopyId and SourceSketchId reset to 0, are set before
        // the base resolution runs.
        base.ResolveInput();
    }

    protected override void OnGetPointCancel()
    {
        base.OnGetPointCancel();
        // The wall input is closed only after the base cancel handling has run.
        WallBaseExtensions.CloseInput();
    }

    #endregion
}

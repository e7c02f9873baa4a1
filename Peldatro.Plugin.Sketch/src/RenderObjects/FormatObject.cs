/*
 * Implements a format-brush interaction in which the user picks a point while the cursor shows a
 * brush icon and the shape under the mouse is highlighted. Clicking calls Format with this
 * object's Input on that shape's input. Input holds the source DTO and is set through the
 * constructor or SetInput, and ExcuteCommand starts the command interactively on the workspace
 * document. OnMouseMove keeps at most one highlighted shape in _lastHighlightShape; OnGetPoint
 * consumes it and OnGetPointCancel unhighlights it. A shape is a target when it is on the current
 * typical floor, has the same object type, and its segment bounding box, flattened to the mouse's
 * Z, contains the point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.Sketch.Properties;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Serilog;
using Point = System.Windows.Point;

namespace Peldatro.Plugin.Sketch.RenderObjects;

public class FormatObject : SketchBaseObject
{
    /// <summary>
    /// Shape highlighted by the latest mouse move, or null when none is under the pointer.
    /// </summary>
    private IShapeOutput? _lastHighlightShape;


    public override string EnglishName => "FormatBrush";
    protected override bool _needGetPoint => true;

    /// <summary>
    /// 输入
    /// </summary>
    public override IShapeInput Input { get; set; }

    public FormatObject(SketchBaseInputDto sketchBaseInput)
    {
        Input = sketchBaseInput;
    }

    /// <summary>
    /// Builds a Cursor from raw cursor-file bytes held in the plugin resources.
    /// </summary>
    private Cursor LoadCursor(byte[] resources)
    {
        return new Cursor(new MemoryStream(resources));
    }

    /// <summary>
    /// 改变获取点的图标
    /// </summary>
    public void ChangeGetPointIcon(Cursor cursor, BaseGetPoint baseGetPoint)
    {
        System.Windows.Forms.Cursor.Current = cursor;
        // Looks up Rhino's non-public native cursor setter by reflection, on the
        // UnsafeNativeMethods type that has no namespace.
        MethodInfo CRhinoGetPoint_SetGetPointCursor = typeof(GetBaseClass).Assembly.DefinedTypes
            .FirstOrDefault(x => string.IsNullOrWhiteSpace(x.Namespace) && x.Name == "UnsafeNativeMethods")
            .GetMethod("CRhinoGetPoint_SetGetPointCursor",
                BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod);
        // The native setter needs the unmanaged pointer of the get-point object, read through its
        // non-public NonConstPointer method.
        var get_ConstPointer = (nint)typeof(GetBaseClass).GetMethod("NonConstPointer",
                BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(baseGetPoint, new object[] { });
        CRhinoGetPoint_SetGetPointCursor.Invoke(baseGetPoint, new Object[] { get_ConstPointer, cursor.Handle });
    }

    protected override void ResolveInput()
    {
    }

    protected override void OnBeforeGetPoint(BaseGetPoint baseGetPoint)
    {
        base.OnBeforeGetPoint(baseGetPoint);
        // Swaps in the brush cursor each time a point prompt starts.
        ChangeGetPointIcon(LoadCursor(Resources.FormatBrush), baseGetPoint);
    }

    /// <summary>
    /// xy平面包围盒
    /// </summary>
    protected BoundingBox GetZBoundingBox(double z, BoundingBox boundingBox)
    {
        // Keeps the box's X and Y extents but moves both corners to the given Z. For example,
        // (0,0,0)-(10,5,3) with z=1 becomes (0,0,1)-(10,5,1), so Contains tests only the XY
        // footprint at that height.
        Point3d min = boundingBox.Min;
        Point3d max = boundingBox.Max;
        min.Z = z;
        max.Z = z;

        return new BoundingBox(min, max);
    }

    /// <summary>
    /// 获取鼠标移动实时点
    /// </summary>
    protected override void OnMouseMove(Point3d point)
    {
        base.OnMouseMove(point);
        var peldatroShape = FindTargetShape(point);
        // Clearing the previous highlight first means moving off every shape leaves nothing
        // highlighted.
        if (this._lastHighlightShape != null)
        {
            Workspace.Instance.HighlightPeldatroShape(_lastHighlightShape.Id, false);
            _lastHighlightShape = null;
        }

        //画轮廓线
        if (peldatroShape != null)
        {
            Workspace.Instance.HighlightPeldatroShape(peldatroShape.Id, true);
            _lastHighlightShape = peldatroShape;
        }
    }

    protected override void OnGetPoint(Point3d point, out bool isSuccess)
    {
        base.OnGetPoint(point, out isSuccess);
        // On a failed pick nothing is formatted and the current highlight stays.
        if (!isSuccess)
        {
            return;
        }

        if (this._lastHighlightShape != null)
        {
            // If the shape's input is not a SketchBaseInputDto, targetInput is null and is passed
            // on as is.
            var targetInput = _lastHighlightShape.GetShapeInput() as SketchBaseInputDto;
            Format(targetInput, this.Input as SketchBaseInputDto);
            // The reference is dropped without calling HighlightPeldatroShape with false.
            _lastHighlightShape = null;
        }
    }

    protected override void OnGetPointCancel()
    {
        base.OnGetPointCancel();
        if (this._lastHighlightShape != null)
        {
            Workspace.Instance.HighlightPeldatroShape(this._lastHighlightShape.Id, false);
        }
    }


    public override void Build()
    {
    }

    public override void Build(IShapeInput input)
    {
        base.Build(input);
    }

    public void SetInput(SketchBaseInputDto input)
    {
        Input = input;
    }

    public void ExcuteCommand()
    {
        RunCommand(Workspace.Instance.RhinoDoc, RunMode.Interactive);
    }

    protected virtual IShapeOutput? FindTargetShape(Point3d point)
    {
        try
        {
            // Skips shapes named "外轮廓" and Input itself. Segments with null Geometry do not count
            // toward the bounding box.
            return Workspace.Instance.Shapes.OfType<SketchBaseOutputDto>()
                .Where(x => x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id)
                .Where(x => x.DisplayName != "外轮廓")
                .Where(x => x.ObjectType == this.Input.ObjectType)
                .Where(x => x.Id != Input.Id)
                .Where(x => GetZBoundingBox(point.Z, x.Segments.Where(s => s.Geometry != null).Select(s => s.Geometry)
                    .GetBoundingBox()).Contains(point))
                .FirstOrDefault();
        }
        catch (Exception)
        {
            // Any exception during the search is treated as no shape under the pointer.
            return null;
        }
    }

    /// <summary>
    /// 格式化刷功能
    /// </summary>
    protected virtual void Format(SketchBaseInputDto? target, SketchBaseInputDto? source)
    {
        target.Format(Input as SketchBaseInputDto);
        // The sketch object registered for the target's type receives the target DTO, keyed by the
        // name "target" with a null value.
        if (SketchPlugin.SketchBaseObjectMap.TryGetValue(target.ObjectType, out var sketchBaseObject))
        {
            sketchBaseObject.UpdateInputs(new KeyValuePair<IShapeInput, (string, object)>(target, (nameof(target), null)));
        }
    }
}

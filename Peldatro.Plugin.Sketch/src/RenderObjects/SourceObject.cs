/*
 * Handles a source frame. The user draws a polyline, which is flattened to the current floor
 * elevation and committed as the region. Its context menu opens a copy dialog whose copy and
 * mirror callbacks ask for points and preview the transformed region in red while the user picks.
 * They refuse a result that overlaps the source and otherwise commit a copy input holding the
 * transform. Grips sit on the region's vertices: dragging one only redraws the preview, and
 * GripOver writes the moved vertices into the region and clears the grip map so it is rebuilt from
 * the new shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Peldatro.Abstract;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Interfaces;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos.Copy;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Serilog;
using Color = System.Drawing.Color;

namespace Peldatro.Plugin.Sketch.RenderObjects;

public class SourceObject : SketchBaseObject,IGrip
{
    public override IShapeInput Input { get; set; } = new SourceInputDTO();

    protected override bool _needGetPoint => false;

    /// <summary>
    /// No preview: the frame is drawn from its input by the workspace.
    /// </summary>
    public override void Build()
    {
    }
    
    public GeometryBase GripGeometry => (Input as SourceInputDTO).Region;
    public List<GeometryBase> PreviewGeometries => _previewGeometries;
    public Dictionary<Point3d, Action<Point3d, Point3d>> GripHandlerMap
    {
        get
        {
            // The grip map is built from the region at first access and is rebuilt after GripOver
            // changes the region.
            if (_gripHandlerMap == null)
            {
                _gripHandlerMap = new Dictionary<Point3d, Action<Point3d, Point3d>>();
                var polyline = (Input as SourceInputDTO).Region.ToPolyline();
                // Count - 1 skips the last point, which for a closed region repeats the first.
                // Each remaining vertex becomes a key, and Dictionary.Add throws if two vertices
                // are identical.
                for (var i = 0; i < polyline.Count - 1; i++)
                {
                    _gripHandlerMap.Add(polyline[i],OnGripMove);
                }
            }

            return _gripHandlerMap;
        }
        set { }
    }

    private Dictionary<Point3d, Action<Point3d, Point3d>> _gripHandlerMap;
    /// <summary>
    /// Holds the first point picked in the copy or mirror step. The dynamic draw handlers read it,
    /// so it is set before the second Get starts.
    /// </summary>
    private Point3d _basePoint;

    private void OnGripMove(Point3d origin,Point3d currentPoint)
    {
        var previewRegion = (Input as SourceInputDTO).Region.ToPolyline();
        List<Point3d> p3ds=new List<Point3d>();
        foreach (var point in previewRegion)
        {
            // Every vertex within 1 unit of the grabbed point moves, including the closing
            // duplicate, so the preview stays closed. The region itself is untouched until
            // GripOver.
            if (point.EpsilonEquals(origin,1))
            {
                p3ds.Add(currentPoint);
            }
            else
            {
                p3ds.Add(point);
            }
        }

        _previewGeometries.Clear();
        _previewGeometries.Add(new PolylineCurve(p3ds));
    }

    private Polyline ResetZ(Polyline polyline)
    {
        // Each vertex takes the current floor elevation as Z, so a polyline picked at any height
        // lies on the floor. For example, (5, 8, 120) becomes (5, 8, elevation).
        return new Polyline(polyline.Select(x => new Point3d(x.X, x.Y, Workspace.Instance.CurrentTypicalFloor.Elevation)));
    }
    
    protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
    {
        base.OnCommandRun(doc, mode);

        Log.Information("请绘制源本框");

        // Nothing is committed when the polyline pick is cancelled or fails.
        if (new GetPolyline().Get(out var polyline) == Result.Success)
        {
            (Input as SourceInputDTO).Region = ResetZ( polyline).ToPolylineCurve();

            Workspace.Instance.CommitInputAsync(Input,"add","input");
        }
    }

    protected override void SetMenuHandlerMap()
    {
        _menuHandlerMap = new Dictionary<MenuView, Action>
        {
            {
                new MenuView
                {
                    DisplayName = "创建副本",
                    EnglishName = "CreateCopy"
                },
                CreateCopy
            }
        };
    }

    private void CreateCopy()
    {
        var copySelect = new CopySelect();
        // Both callbacks are wired before Show. Show opens the window modelessly, so CreateCopy
        // returns at once.
        copySelect.OnMirror += CopySelect_OnMirror;
        copySelect.OnCopy += CopySelect_OnCopy;
        copySelect.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        copySelect.Show();
    }

    /// <summary>
    /// Two picks are made: a base point, then a target while the red preview follows the cursor.
    /// Cancelling either one ends without a copy.
    /// </summary>
    private void CopySelect_OnCopy()
    {
        //指定拷贝点
        var getPoint = new BaseGetPoint();
        getPoint.SetCommandPrompt("请确定拷贝的基点");
        getPoint.Get();


        if (getPoint.Result() == GetResult.Cancel)
        {
            return;
        }
        
        _basePoint = getPoint.Point();
        
        getPoint = new BaseGetPoint();
        getPoint.SetCommandPrompt("请移动范围框到你需要的位置");
        getPoint.OnGetPointDynamicDraw += GetPoint_OnGetPointDynamicDrawOfCopy;
        getPoint.Get();
        
        if (getPoint.Result() == GetResult.Cancel)
        {
            return;
        }
        
        var p = getPoint.Point();
        // Matching Z to the base point keeps the move horizontal. A base of (0, 0, 3) and a pick
        // of (100, 50, 7) give a translation of (100, 50, 0).
        p.Z = _basePoint.Z;
        var xform = Transform.Translation(p - _basePoint);

        var input = Input as SourceInputDTO;

        var copiedRegion = input.Region.DeepClone();
        copiedRegion.Transform(xform);

        // Only a closed intersection curve enclosing more than 1 square unit counts as overlap, so
        // frames that merely touch at an edge pass. A null result is treated as no overlap.
        var results = Curve.CreateBooleanIntersection(copiedRegion, input.Region, 1);
        if (results != null)
        {
            var hasInter = results.Any(c => c.IsClosed && AreaMassProperties.Compute(c).Area > 1);
            if (hasInter)
            {
                MessageBox.Show("复制副本框不能与源本框有重合区域");
                return;
            }
        }

        var copy = new CopyInputDTO
        {
            BuildingId = input.BuildingId,
            TypicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id,
            TypicalFloorName = Workspace.Instance.CurrentTypicalFloor.Name,
            IsMirror = false,
            Xform = xform,
            SourceId = input.Id
        };
        copy.OnDisciplineChanged();
        Workspace.Instance.CommitInputAsync(copy, "add", "input");
    }
    
    private void GetPoint_OnGetPointDynamicDrawOfCopy(object sender, GetPointDrawEventArgs e)
    {
        var copiedRegion = (Input as SourceInputDTO).Region.DeepClone();

        var p = e.CurrentPoint;

        p.Z = _basePoint.Z;
        var xform = Transform.Translation(p - _basePoint);

        copiedRegion.Transform(xform);

        e.Display.DrawCurve(copiedRegion, Color.Red);
    }
    
    private void CopySelect_OnMirror()
    {
        var getPoint = new BaseGetPoint();
        var input = Input as SourceInputDTO;
        getPoint.SetCommandPrompt("请确定镜像轴的基点");
        getPoint.Get();

        if (getPoint.Result() == GetResult.Cancel)
        {
            return;
        }

        _basePoint = getPoint.Point();
        
        // The mirror axis is laid at the region's height, taken from its first vertex, and the end
        // point below is given the same Z.
        var z = input.Region.ToPolyline().First().Z;
        
        _basePoint.Z = z;
        
        getPoint = new BaseGetPoint();
        getPoint.SetCommandPrompt("请确定镜像轴的终点");
        getPoint.OnGetPointDynamicDraw += GetPoint_OnGetPointDynamicDrawOfMirror;
        
        getPoint.Get();

        if (getPoint.Result() == GetResult.Cancel)
        {
            return;
        }
       
        var p = getPoint.Point();
        p.Z = _basePoint.Z;
        
        
        var xform = GetMirror(_basePoint, p);

        var copiedRegion = input.Region.DeepClone();
        copiedRegion.Transform(xform);

        var results = Curve.CreateBooleanIntersection(input.Region, copiedRegion, 1);
        // The intersection curves are turned into planar breps, so any piece with positive area
        // rejects the mirror.
        var tempBrep = Brep.CreatePlanarBreps(results, 1);
        if (tempBrep != null)
        {
            var hasInter = tempBrep.Any(x => x.GetArea() > 0);
            if (hasInter)
            {
                MessageBox.Show("镜像副本框不能有区域在源本框区域内");
                return;
            }
        }

        var copy = new CopyInputDTO
        {
            BuildingId = input.BuildingId,
            TypicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id,
            TypicalFloorName = Workspace.Instance.CurrentTypicalFloor.Name,
            IsMirror = true,
            Xform = xform,
            SourceId = input.Id,
            MirrorAxis = new LineCurve(_basePoint, p)
        };
        copy.OnDisciplineChanged();
        Workspace.Instance.CommitInputAsync(copy, "add", "input");
    }

    private Transform GetMirror(Point3d pointA, Point3d pointB)
    {
        // Example: an axis from (0, 0) to (10, 0) gives v = (-10, 0, 0), unitized to (-1, 0, 0)
        // and turned 90° about Z to (0, -1, 0). Mirroring across the plane through the base point
        // with that normal reflects across the axis line, here y = 0.
        var v = pointA - pointB;

        v.Unitize();

        v.Rotate(Math.PI / 2, Vector3d.ZAxis);

        return Transform.Mirror(_basePoint, v);
    }

    private void GetPoint_OnGetPointDynamicDrawOfMirror(object sender, GetPointDrawEventArgs e)
    {
        var copiedRegion = (Input as SourceInputDTO).Region.DeepClone();

        var p = e.CurrentPoint;

        p.Z = _basePoint.Z;

        var xform = GetMirror(_basePoint, p);

        copiedRegion.Transform(xform);

        e.Display.DrawCurve(copiedRegion, Color.Red);
    }

    public void GripOver(params PeldatroGrip[] grips)
    {
        var sourceInput = Input as SourceInputDTO;
        List<Point3d> p3ds = new List<Point3d>();
        foreach (var point in sourceInput.Region.ToPolyline())
        {
            // A region vertex takes the current location of the first grip whose original location
            // lies within 1 unit of it. Unmatched vertices stay where they are.
            var grip = grips.FirstOrDefault(x => x.OriginalLocation.EpsilonEquals(point, 1));
            if (grip != null)
            {
                p3ds.Add(grip.CurrentLocation);
            }
            else
            {
                p3ds.Add(point);
            }
        }

        sourceInput.Region = new PolylineCurve(p3ds);
        // Clearing the map makes the next read of GripHandlerMap rebuild the grips from the new
        // vertices.
        _gripHandlerMap = null;
    }
}

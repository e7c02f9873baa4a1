/*
 * Places a water appliance interactively against a room wall while the user picks a point.
 * OnCommandRun saves and narrows the object snaps and collects the current floor's rooms. Each
 * mouse move then finds a wall edge near the cursor, aligns the input Plane to it, and snaps the
 * origin via ResetOrigin. It also draws dimension arrows from ComputeDimension and the transformed
 * body, and keeps a copy in MovedBody. OnGetPoint stores that copy as the Body, restores the snaps
 * and commits either an add or, when BeginMove set BeforeDto, a change; the IGrip members preview
 * and apply drags of the origin grip.
 */
using System.Drawing;
using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.Graphics.Interfaces;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using Rhino;
using Rhino.ApplicationSettings;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Serilog;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture.WaterAppliance;

public abstract partial class WaterApplianceBaseObject : SketchBaseObject, IGrip
{
    #region 构造相关

    /// <summary>
    /// This is the horizontal width of the appliance, used to offset its sides in ResetOrigin and
    /// to mark its extent in ComputeDimension.
    /// </summary>
    protected int _width;

    protected Point3d _currentPoint;

    protected override bool _needGetPoint => true;

    /// <summary>
    /// This map is built lazily by the GripHandlerMap getter and reused until it is set.
    /// </summary>
    private Dictionary<Point3d, Action<Point3d, Point3d>>? _gripHandlerMap;

    /// <summary>
    /// These are the object snap modes saved at command start, and they are restored on success,
    /// failure and cancel.
    /// </summary>
    protected OsnapModes _oldModes;

    /// <summary>
    /// This is a snapshot of Input taken only while BeginMove runs the command; when it is
    /// non-null, OnGetPoint commits a change instead of an add.
    /// </summary>
    public IShapeInput? BeforeDto;

    /// <summary>
    /// Once set during a command it stays true until OnCommandRun clears it, so later moves keep
    /// using the last CollidedEdge.
    /// </summary>
    protected bool Collided;

    protected LineCurve? CollidedEdge;

    protected RoomOutputDto? WorkRoom;

    protected List<RoomOutputDto>? CurFloorRooms;

    /// <summary>
    /// This is the body as last drawn by OnMouseMove, already in placement coordinates; OnGetPoint
    /// writes it back into Input.
    /// </summary>
    protected List<Curve>? MovedBody;

    #endregion

    protected override void OnMouseMove(Point3d point) =>
        _currentPoint = point;

    protected override void OnMouseMove(GetPointDrawEventArgs e)
    {
        base.OnMouseMove(e);

        if (Input is WaterApplianceBaseInputDto waterApplianceInput)
        {
            // Only new objects (Id 0) follow and snap to walls; existing ones keep their Plane.
            if (waterApplianceInput.Id == 0)
            {
                if (CheckCollision(
                        e.CurrentPoint,
                        out var collidedEdge,
                        out var plane))
                {
                    Collided = true;

                    CollidedEdge = collidedEdge;

                    waterApplianceInput.Plane = plane;
                }

                // If this move found no wall but an earlier one did, plane is the world-aligned
                // plane at the cursor, and only its origin is used together with the previous wall
                // orientation and edge.
                if (Collided)
                {
                    var newOrigin = plane.Origin;
                    var newPlane = new Plane(
                        newOrigin,
                        waterApplianceInput.Plane.XAxis,
                        waterApplianceInput.Plane.YAxis);
                    if (ResetOrigin(
                            newPlane,
                            CollidedEdge,
                            out var resetPlane))
                    {
                        waterApplianceInput.Plane = resetPlane;

                        ComputeDimension(
                            CollidedEdge,
                            waterApplianceInput.Plane,
                            _width,
                            out var horizontalPoints,
                            out var verticalPoints);

                        #region 展示文本预览尺寸信息

                        // Each pair of neighbouring points is one dimension segment; arrows run
                        // from 200 either side of its middle to its ends, and the rounded length
                        // is drawn 150 high.
                        for (var i = 0; i < horizontalPoints.Count() - 1; i++)
                        {
                            Curve curve = new LineCurve(
                                horizontalPoints[i],
                                horizontalPoints[i + 1]);
                            var center = curve.MidPoint();
                            var ptLeft = center.MoveBy(curve, -200);
                            var ptRight = center.MoveBy(curve, 200);
                            e.Display.DrawArrow(new Line(ptLeft, curve.PointAtStart), Color.LightGray);
                            e.Display.DrawArrow(new Line(ptRight, curve.PointAtEnd), Color.LightGray);
                            e.Display.Draw3dText(
                                Math.Round(curve.GetLength()).ToString(),
                                Color.LightGray,
                                RotatePlane(
                                    new Plane(
                                        center,
                                        waterApplianceInput.Plane.XAxis,
                                        waterApplianceInput.Plane.YAxis)),
                                150,
                                null,
                                false,
                                false,
                                TextHorizontalAlignment.Center,
                                TextVerticalAlignment.Middle);
                        }

                        // ComputeDimension returns two vertical points, so this draws the single
                        // wall-to-origin distance.
                        for (var i = 0; i < verticalPoints.Count() - 1; i++)
                        {
                            Curve curve = new LineCurve(
                                verticalPoints[i],
                                verticalPoints[i + 1]);
                            var center = curve.MidPoint();
                            var ptBottom = center.MoveBy(curve, -200);
                            var ptTop = center.MoveBy(curve, 200);
                            e.Display.DrawArrow(new Line(ptBottom, curve.PointAtStart), Color.LightGray);
                            e.Display.DrawArrow(new Line(ptTop, curve.PointAtEnd), Color.LightGray);
                            e.Display.Draw3dText(
                                Math.Round(curve.GetLength()).ToString(),
                                Color.LightGray,
                                RotatePlane(
                                    new Plane(
                                        center,
                                        waterApplianceInput.Plane.XAxis,
                                        waterApplianceInput.Plane.YAxis)),
                                150,
                                null,
                                false,
                                false,
                                TextHorizontalAlignment.Center,
                                TextVerticalAlignment.Middle);
                        }

                        #endregion
                    }
                }
                else
                {
                    waterApplianceInput.Plane = plane;
                }
            }

            foreach (var curve in waterApplianceInput.Body)
            {
                // The curves are changed in place from world XY onto the current placement plane.
                curve.Transform(
                    Transform.PlaneToPlane(
                        Plane.WorldXY,
                        waterApplianceInput.Plane));
            }

            foreach (var item in waterApplianceInput.Body)
            {
                e.Display.DrawCurve(item, Color.Red);
            }

            // A deep copy is kept so the committed body is the one last shown.
            MovedBody = waterApplianceInput.Body.DeepClone();
        }
    }

    /// <summary>
    /// 计算墙壁线的标注点，需要调用方自行绘制尺寸
    /// </summary>
    /// <param name="collidedEdge">碰撞到墙线</param>
    /// <param name="plane">家具的当前位置</param>
    /// <param name="objectWidth">家具的水平宽度</param>
    /// <param name="horizontalPoints">水平方向的尺寸集合:若objectWidth小于等于0，那么将返回轮线在水平方向的起始点和终点，和plane原点在轮廓线上的投影点；若大于0，那么将额外返回和宽度相关的点</param>
    /// <param name="verticalPoints">墙线开场方面的点:plane原点在墙线碰撞边上的投影点，墙线开启方向的垂点</param>
    /// <returns>计算成功与否</returns>
    public bool ComputeDimension(
        LineCurve collidedEdge,
        Plane plane,
        int objectWidth,
        out List<Point3d> horizontalPoints,
        out List<Point3d> verticalPoints)
    {
        // Both lists are created before any early return, so on false the caller receives empty
        // lists.
        horizontalPoints = new List<Point3d>();
        verticalPoints = new List<Point3d>();

        if (!collidedEdge.ClosestPoint(plane.Origin, out var t))
        {
            return false;
        }

        // This is the foot of the perpendicular from the appliance origin onto the wall.
        var projectionPoint = collidedEdge.PointAt(t);

        /*       墙线开启方向的线段起点和终点       */

        var transformedEdge = collidedEdge.DeepClone();
        var distance = plane.Origin.DistanceTo(projectionPoint);
        // The wall is shifted along the plane's Y by the wall-to-origin distance; when Y points
        // from the wall toward the origin, the copy passes through the origin.
        transformedEdge.Translate(plane.YAxis * distance);
        if (!transformedEdge.ClosestPoint(plane.Origin, out var tCenter))
        {
            return false;
        }

        var ptCutOff = transformedEdge.PointAt(tCenter);

        // When the origin lies within 1 of an end of the shifted edge, only that point is kept, so
        // the caller draws no horizontal segment.
        if (ptCutOff.EpsilonEquals(transformedEdge.PointAtStart, 1) ||
            ptCutOff.EpsilonEquals(transformedEdge.PointAtEnd, 1))
        {
            horizontalPoints.Add(ptCutOff);
        }
        else if (objectWidth > 0)
        {
            // Integer division halves the width, so 601 gives 300; the two side points are pulled
            // back onto the shifted edge with ClosestPoint.
            var ptLeft = ptCutOff.MoveBy(transformedEdge, -objectWidth / 2);
            var ptRight = ptCutOff.MoveBy(transformedEdge, objectWidth / 2);
            transformedEdge.ClosestPoint(ptLeft, out var tLeft);
            transformedEdge.ClosestPoint(ptRight, out var tRight);
            ptLeft = transformedEdge.PointAt(tLeft);
            ptRight = transformedEdge.PointAt(tRight);

            horizontalPoints.Add(transformedEdge.PointAtStart);
            horizontalPoints.Add(ptLeft);
            horizontalPoints.Add(ptRight);
            horizontalPoints.Add(transformedEdge.PointAtEnd);
        }
        else
        {
            horizontalPoints.Add(transformedEdge.PointAtStart);
            horizontalPoints.Add(ptCutOff);
            horizontalPoints.Add(transformedEdge.PointAtEnd);
        }

        /* 考虑到水平方向尺寸线的展示 */

        for (var index = 0; index < horizontalPoints.Count; index++)
        {
            var item = horizontalPoints[index];
            // Every horizontal point is pushed 200 further along Y so the dimension line clears
            // the appliance.
            item.Transform(Transform.Translation(plane.YAxis * 200));
            horizontalPoints[index] = item;
        }

        // ptCutOff was not moved by the 200 shift, so this segment runs from the wall to the
        // origin level.
        var ptStart = new Point3d(projectionPoint);
        var ptCenter = new Point3d(ptCutOff);

        verticalPoints.Add(ptStart);
        verticalPoints.Add(ptCenter);

        return true;
    }

    protected override void SetMenuHandlerMap()
    {
        base.SetMenuHandlerMap();
        // A "move" context menu entry reruns placement through BeginMove.
        _menuHandlerMap.Add(
            new MenuView { DisplayName = "移动", EnglishName = "move" },
            BeginMove);
    }

    protected void BeginMove()
    {
        // BeforeDto is cleared once RunCommand returns, so a later placement is committed as an
        // add.
        BeforeDto = Input.DeepClone();
        RunCommand(Workspace.Instance.RhinoDoc, RunMode.Interactive);
        BeforeDto = null;
    }

    /// <summary>
    /// 推断墙体
    /// </summary>
    /// <param name="mousePoint"></param>
    /// <param name="validDistance"></param>
    /// <returns></returns>
    public LineCurve? GetCollidingtEdge(
        Point3d mousePoint,
        int validDistance)
    {
        // CurFloorRooms is filled in OnCommandRun and is read here without a null check, so that
        // step must come first.
        if (CurFloorRooms.Count() > 0)
        {
            foreach (var item in CurFloorRooms)
            {
                /* 1. 是否在轮廓线内 */
                if (item.Boundary.Contains(mousePoint, Plane.WorldXY, 1) ==
                    PointContainment.Inside)
                {
                    /* 2. 是否逆时针 */
                    var boundary = item.Boundary.DeepClone();
                    if (boundary.TryGetPolyline(out var p))
                    {
                        boundary = p.ToPolylineCurve();
                    }

                    // After this step every boundary runs counterclockwise, so the room interior
                    // lies to the left of each edge's direction; CheckCollision relies on this for
                    // its Y axis.
                    if (boundary.ClosedCurveOrientation() ==
                        CurveOrientation.Clockwise)
                    {
                        boundary.Reverse();
                    }

                    /* 3. 找到最近的墙体 */
                    if (boundary.TryGetPolyline(out var polyline))
                    {
                        // A closed polyline repeats its first point, so this loop also visits the
                        // closing edge.
                        for (var i = 0; i < polyline.Count - 1; i++)
                        {
                            var edge = new LineCurve(
                                polyline[i],
                                polyline[i + 1]);
                            if (edge.ClosestPoint(
                                    mousePoint,
                                    out var t))
                            {
                                /* 4. 满足距离要求 */
                                if (edge.PointAt(t)
                                        .DistanceTo(
                                            mousePoint) <=
                                    validDistance)
                                {
                                    // The first edge in polyline order within validDistance is
                                    // returned, which is not necessarily the nearest one.
                                    return edge;
                                }
                            }
                        }
                    }
                }
            }

            // Null is returned when no room contains the point, when no room boundary converts to
            // a polyline, or when no edge is close enough.
            return null;
        }
        return null;
    }

    /// <summary>
    /// 检测碰撞
    /// </summary>
    /// <param name="mousePoint"></param>
    /// <param name="edge"></param>
    /// <param name="plane"></param>
    /// <returns></returns>
    public bool CheckCollision(
        Point3d mousePoint,
        out LineCurve? edge,
        out Plane plane)
    {
        // A wall counts only within 200 of the cursor.
        edge = GetCollidingtEdge(mousePoint, 200);
        if (edge is not null)
        {
            var xAxis = edge.PointAtEnd - edge.PointAtStart;
            var yAxis = edge.PointAtEnd - edge.PointAtStart;
            xAxis.Unitize();
            // The edge direction is turned 90° counterclockwise about Z, and because edges run
            // counterclockwise this Y axis points into the room.
            yAxis.Rotate(Math.PI / 2, Plane.WorldXY.ZAxis);

            plane = new Rhino.Geometry.Plane(
                mousePoint,
                xAxis,
                yAxis);
            return true;
        }
        else
        {
            // With no wall found, the plane is world-aligned at the cursor and the result is
            // false.
            plane = new Plane(
                mousePoint,
                Plane.WorldXY.XAxis,
                Plane.WorldXY.YAxis);
            return false;
        }
    }

    public bool ResetOrigin(Plane plane, LineCurve edge, out Plane newPlane)
    {
        newPlane = default;

        var ptLeft = new Point3d(plane.Origin);
        // Despite its name, ptLeft is the +X side of the appliance and ptRight is the −X side.
        ptLeft.Transform(Transform.Translation(plane.XAxis * 0.5 * _width));
        var ptRight = new Point3d(plane.Origin);
        ptRight.Transform(
            Transform.Translation(plane.XAxis * -0.5 * _width));
        var originPoint = new Point3d(plane.Origin);
        var direction = 1;

        // The snapped side is the one nearer its matching wall end, +X against the edge end and −X
        // against the edge start; direction records which side was chosen.
        if (edge.PointAtEnd.DistanceToSquared(ptLeft) <
            edge.PointAtStart.DistanceToSquared(ptRight))
        {
            originPoint = ptLeft;
        }
        else
        {
            originPoint = ptRight;
            direction = -1;
        }

        if (edge.ClosestPoint(originPoint, out var t))
        {
            var ptClosestOnRoomEdge = edge.PointAt(t);

            var edgeVector = edge.PointAtEnd - edge.PointAtStart;

            /* 以墙线起点为向量原点，构建新的原点到该向量起点的向量 */
            var newVector = plane.Origin -
                            edge.PointAtStart;

            /* 利用叉积判断旋转方向 */
            var crossProduct = Vector3d.CrossProduct(edgeVector, newVector);

            var upValue = 0;

            /* 叉积小于零为逆时针,半扇门不需要移动 */
            if (crossProduct.Z > 0)
            {
                // The gap from the wall is rounded to a multiple of 50, and gaps up to 100 become
                // 0; for example, 237 becomes 250 and 100 becomes 0. Otherwise the gap stays 0, so
                // a cursor on or outside the wall puts the side on the wall line.
                upValue = (int)Math.Round(
                    ptClosestOnRoomEdge.DistanceTo(originPoint));
                if (upValue <= 100)
                {
                    upValue = 0;
                }
                else
                {
                    upValue = 50 * (int)Math.Round(upValue / 50.0);
                }
            }

            var originCloset = edge.ClosestFiftyPoint(ptClosestOnRoomEdge);
            originCloset.Transform(Transform.Translation(plane.YAxis * upValue));
            // The snapped side point is moved back by half the width toward the centre, so the
            // returned plane keeps its origin at the middle of the appliance.
            originCloset.Transform(
                Transform.Translation(
                    -direction * plane.XAxis * 0.5 * _width));

            newPlane = new Plane(originCloset, plane.XAxis, plane.YAxis);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 矫正坐标轴朝向，保证数字从下往上，从左往右
    /// </summary>
    /// <param name="plane"></param>
    /// <returns></returns>
    public Plane RotatePlane(Plane plane)
    {
        var newPlane = new Plane(plane);
        var radian = Vector3d.VectorAngle(
            plane.XAxis,
            Plane.WorldXY.XAxis,
            Plane.WorldXY);

        // The range is symmetric about 180°, so the measuring direction does not matter; an X axis
        // pointing along world −X (180°) is turned to +X, so text reads left to right.
        if (radian > Math.PI / 2 && radian < Math.PI * 1.5)
        {
            newPlane.Rotate(Math.PI, Plane.WorldXY.ZAxis);
        }

        return newPlane;
    }

    protected override void OnGetPoint(Point3d point, out bool isSuccess)
    {
        base.OnGetPoint(
            point,
            out isSuccess);

        if (!isSuccess)
        {
            ModelAidSettings.OsnapModes = _oldModes;
            return;
        }

        // The assignment and snap restore happen while _stopGetPoint is true.
        _stopGetPoint = true;

        (Input as WaterApplianceBaseInputDto).Body = MovedBody;

        ModelAidSettings.OsnapModes = _oldModes;

        _stopGetPoint = false;

        // A null BeforeDto means a fresh placement; otherwise the commit carries the pre-move
        // snapshot.
        if (BeforeDto is null)
        {
            Workspace.Instance.CommitInputAsync(Input, "add", "input");
        }
        else
        {
            Workspace.Instance.CommitAsync(Input, BeforeDto);
        }
    }

    protected override void OnGetPointCancel()
    {
        base.OnGetPointCancel();
        ModelAidSettings.OsnapModes = _oldModes;
    }

    protected void AddGripHelperLine()
    {
        // This 2-unit line at the origin along X is appended last, so GripGeometry returns it
        // while it stays the last Body curve.
        var body = (Input as WaterApplianceBaseInputDto)!.Body;
        body?.Add(
            new LineCurve(new Point3d(0, 0, 0), new Point3d(2, 0, 0)));
    }

    protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
    {
        // Per-command state is cleared so a new placement starts unsnapped and does not reuse a
        // previous body.
        Collided = false;
        WorkRoom = null;
        CollidedEdge = null;
        MovedBody = null;

        var curFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
        // Rooms named "外轮廓" and rooms from other typical floors are excluded from wall detection.
        CurFloorRooms = Workspace.Instance.Shapes.OfType<RoomOutputDto>()
            .Where(
                x => x.Name != "外轮廓" && x.TypicalFloorId == curFloorId)
            .ToList();

        _oldModes = ModelAidSettings.OsnapModes;
        var modes =
            OsnapModes.Point | OsnapModes.Tangent | OsnapModes.Perpendicular |
            OsnapModes.End | OsnapModes.Intersection | OsnapModes.Quadrant |
            OsnapModes.Knot | OsnapModes.Vertex | OsnapModes.Focus;
        // The AND keeps only listed modes that were already on, so no new snap mode is switched
        // on.
        ModelAidSettings.OsnapModes = _oldModes & modes;

        // All setup happens before the base call.
        base.OnCommandRun(doc, mode);
    }

    #region IGrip

    public Dictionary<Point3d, Action<Point3d, Point3d>> GetGripHandlerMap()
    {
        // The only grip is a copy of the plane origin, wired to GripHandler.
        return new()
        {
            //目前只有基准点
            {
                new Point3d(((Input as WaterApplianceBaseInputDto)!).Plane.Origin),
                GripHandler
            }
        };
    }

    public GeometryBase? GripGeometry =>
        (Input as WaterApplianceBaseInputDto)?.Body?.Last();

    public List<GeometryBase> PreviewGeometries => _previewGeometries;

    public Dictionary<Point3d, Action<Point3d, Point3d>> GripHandlerMap
    {
        get => _gripHandlerMap ??= GetGripHandlerMap();
        set => _gripHandlerMap = value;
    }

    /// <summary>
    /// A drag only fills _previewGeometries with translated clones of the body; Input is not
    /// changed here.
    /// </summary>
    public void GripHandler(
        Point3d original,
        Point3d point)
    {
        var furnitureInput = Input as WaterApplianceBaseInputDto;
        var moveVector = point - original;

        /* 经过后方走位的版本，不在此处修改数据，预览即为修改 */

        _previewGeometries.Clear();
        foreach (var item in furnitureInput.Body)
        {
            var newItem = item.DeepClone();

            newItem.Translate(moveVector);
            _previewGeometries.Add(newItem);
        }
    }

    public void GripOver(params PeldatroGrip[] grips)
    {
        var furnitureInput = Input as WaterApplianceBaseInputDto;

        // A grip matches when its original location lies within 1 of the current plane origin; if
        // none matches, nothing moves.
        var grip = grips.FirstOrDefault(
            x =>
            {
                var originLocation = x.OriginalLocation;
                return originLocation.EpsilonEquals(
                    furnitureInput.Plane.Origin,
                    1);
            });

        if (grip is not null)
        {
            furnitureInput.Plane = new Plane(
                grip.CurrentLocation,
                furnitureInput.Plane.XAxis,
                furnitureInput.Plane.YAxis);

            // The plane origin and every body curve move by the same vector, which keeps the body
            // aligned with its plane.
            var moveVector = grip.CurrentLocation - grip.OriginalLocation;

            foreach (var item in furnitureInput.Body)
            {
                item.Translate(moveVector);
            }
        }
    }

    #endregion
}

/*
 * Places door, window and other wall openings on sketch walls and checks where they may go. Build
 * finds the nearest wall on the current typical floor whose height span contains the opening's
 * BottomHeight, then copies that wall's data into the input DTO. It then calls the virtual
 * generators for contour, base curve, frame lines, slab contour and sill lines, and runs the
 * placement checks, which leave any failure text in ErrorMsg. Point picking and PlaceTo commit
 * through Workspace only while ErrorMsg is blank; a non-null DeleteDto turns the commit into a
 * replace (a move). The preview adds dimension arrows between neighbouring openings. Workspace
 * selection events hook a key handler that reverses door handing.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Compute.SDK;
using Peldatro.Geometry;
using Peldatro.Infra.Core;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Room;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Peldatro.Sketch.UI.UserControls;

using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input.Custom;

using Serilog;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

using Point = Rhino.Geometry.Point;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening;

/// <summary>
/// 门窗洞口抽象基类
/// </summary>
public abstract class WallOpeningBaseObject : ExtrudableSketchBaseObject
{
    #region Fields

    /// <summary>
    /// Point that drives wall lookup and plane placement. OnMouseMove, UpdateCurrentPoint,
    /// GetMovedInputDone and SetCurrentPoint write it. Its Z is compared with Plane.Origin.Z when
    /// lintel and coping heights are worked out.
    /// </summary>
    protected Point3d _currentPoint;
    /// <summary>
    /// Wall found by the last Build, or null when none was found. SelectSillLine and
    /// DrawDimensionLines read it without checking again.
    /// </summary>
    protected WallBaseOutputDto _wallBase;
    /// <summary>
    /// Opening width taken from the input in Build and GetMovedInputDone. DrawDimensionLines uses
    /// it as the gap left in the wall line.
    /// </summary>
    protected int _width;
    /// <summary>
    /// A null or blank value means the last build or check passed. Build resets it to null, and
    /// each failing step overwrites it with its own message.
    /// </summary>
    public string ErrorMsg { get; set; }

    /// <summary>
    /// Id of the existing opening whose box overlapped this one, set by IsPlacementValid when it
    /// rejects a position for that reason.
    /// </summary>
    public long CompetitorId { get; set; }

    protected override bool _needGetPoint => true;
    /// <summary>
    /// When non-null, the commit replaces this shape instead of adding a new one.
    /// GetWallOpeningsOnWall also leaves it out of overlap checks, so a moved opening does not
    /// collide with its own old copy.
    /// </summary>
    protected IShapeInput DeleteDto;
    /// <summary>
    /// True only while the command started by CopyNew is running. OnGetPoint copies it into the
    /// input's IsFromCopy.
    /// </summary>
    protected bool _isFromCopy { get; set; }

    /// <summary>
    /// The last opening selected on its own. Shift_Key acts on it only when its Id matches this
    /// object's Input.
    /// </summary>
    protected IShapeInput? _selctedInput { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Every instance subscribes to three workspace events. The handlers compare Ids or types, so
    /// an instance reacts only to its own opening or to opening events in general.
    /// </summary>
    public WallOpeningBaseObject()
    {
        Workspace.Instance.ShapeSelect += Instance_ShapeSelect;
        Workspace.Instance.ShapeDeSelect += Instance_ShapeDeSelect;
        Workspace.Instance.OnDelete += Instance_OnDelete;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Commits only when the base class accepted the point, ErrorMsg is blank and IsPlacementValid
    /// passes on the current Input. The commit calls are started without being awaited.
    /// </summary>
    protected override void OnGetPoint(Point3d point, out bool isSuccess)
    {
        base.OnGetPoint(point, out isSuccess);
        if (!isSuccess)
            return;

        if (string.IsNullOrWhiteSpace(ErrorMsg) && IsPlacementValid())
        {
            _stopGetPoint = true;

            ((Input as WallOpeningBaseInputDTO)!).IsFromCopy = _isFromCopy;

            _stopGetPoint = false;
            // A non-null DeleteDto means a move, so the old shape is passed in and replaced.
            // Otherwise the input is committed as a new shape under the "add" tag.
            if (DeleteDto != null)
            {
                Workspace.Instance.CommitAsync(Input!, DeleteDto);
            }
            else
            {
                Workspace.Instance.CommitInputAsync(Input!, "add");
            }
        }
        else
        {
            // On failure the message is only logged and nothing is committed for this point.
            Log.Error(ErrorMsg);
        }
    }

    /// <summary>
    /// Detaches the preview key handler once picking is cancelled. Removing a handler that is not
    /// attached has no effect on a C# event.
    /// </summary>
    protected override void OnGetPointCancel()
    {
        base.OnGetPointCancel();
        Workspace.Instance.KeyEvent -= PreviewShift_Key;
    }

    /// <summary>
    /// Only stores the cursor; the geometry is rebuilt from this point on the next Build.
    /// </summary>
    protected override void OnMouseMove(Point3d point)
    {
        _currentPoint = point;
    }

    /// <summary>
    /// 获取门窗边线中心Plane
    /// </summary>
    /// <param name="wall"></param>
    /// <returns></returns>
    public virtual Plane GetPlane(WallOutputDto wall)
    {
        // The cursor copy takes the Z of the wall base curve's midpoint, so the plane is found at
        // the wall's own level and not at the cursor's height.
        Plane plane;
        var currentPoint = new Point3d(_currentPoint);
        currentPoint.Z = wall.BaseCurve.MidPoint().Z;

        if (wall != null)
        {
            // The plane sits on the wall's centre curve at the cursor position, so the opening's X
            // axis runs along the wall.
            plane = wall.PlaneAtCenterCurve(currentPoint);

            //判断墙是否是外墙, 不是门窗类型的对象才执行判断
            if (IsExteriorWall(wall) && Input!.ObjectType != PeldatroObjectType.Window &&
                Input!.ObjectType != PeldatroObjectType.FloorWindow && Input!.ObjectType != PeldatroObjectType.BalconyWindow)
            {
                // Applies only to exterior walls and only to types other than Window, FloorWindow
                // and BalconyWindow. The unitized vector from SketchPlugin.FindToRoomVector is
                // compared with the plane's Y axis.
                Vector3d vector3D = SketchPlugin.FindToRoomVector(wall.BaseCurve.MidPoint(), wall.TypicalFloorId);
                vector3D.Unitize();
                //当墙体外部存在一个房间, 且墙Y方向和门窗法向不平行.则会翻转Plane
                if (vector3D.IsParallelTo(plane.YAxis, PeldatroGeometryDoc.AngleTolerance) == -1)
                {
                    // IsParallelTo returned -1, meaning antiparallel. Turning the plane by pi
                    // about Z keeps its origin and negates both X and Y, so the opening's
                    // inside/outside orientation is reversed.
                    plane.Rotate(Math.PI, Vector3d.ZAxis);
                }
            }
        }
        else
        {
            // Fallback is a world-aligned plane at the cursor.
            plane = new Plane(currentPoint, Plane.WorldXY.XAxis, Plane.WorldXY.YAxis);
        }

        return plane;
    }


    public virtual Plane GetPlane(WallOpeningBaseInputDTO inputDTO)
    {
        // Returns the plane already stored on the input without working anything out again.
        return inputDTO.Plane;
    }

    /// <summary>
    /// 查找墙体
    /// </summary>
    /// <param name="currentPoint"></param>
    /// <returns></returns>
    protected WallOutputDto? FindWall(Point3d currentPoint)
    {
        try
        {
            // Walls whose base curve lies more than 200 units from the adjusted point make
            // ClosestPoint return false, so they are never candidates.
            double maxSearchDistance = 200d;
            // The filter keeps walls whose span [BottomHeight, BottomHeight + Height) holds the
            // opening's BottomHeight. A wall at 0 with height 3000 accepts a sill at 900 but
            // rejects one at 3000.
            WallOpeningBaseInputDTO dto = Input as WallOpeningBaseInputDTO;
            //过滤BottomHeight不合理墙体
            List<WallOutputDto> walls = Workspace.Instance.Shapes.OfType<WallOutputDto>()
                                                 .Where(x => x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id)
                                                 .ToList().Where(x =>
                                                 {
                                                     if (dto.BottomHeight >= x.BottomHeight &&
                                                         dto.BottomHeight < x.BottomHeight + x.Height)
                                                     {
                                                         return true;
                                                     }
                                                     else
                                                     {
                                                         return false;
                                                     }
                                                 }).ToList();

            // Running minimum; strict less-than keeps the first of two walls at equal distance.
            double minDistance = double.MaxValue;
            WallOutputDto closestWall = null;
            foreach (var wall in walls)
            {
                // Z is matched to the wall so the 200-unit limit is tested in plan. The ranking
                // distance below uses the unadjusted point, so any vertical gap adds to it.
                Point3d maxPoint = new Point3d(currentPoint);
                maxPoint.Z = wall.BaseCurve.MidPoint().Z;

                //还需获得最近点所在墙, 进行判断是否为false
                if (wall.BaseCurve.ClosestPoint(maxPoint, out double t, maxSearchDistance))
                {
                    Point3d point = wall.BaseCurve.PointAt(t);

                    double distance = (currentPoint - point).Length;
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        closestWall = wall;
                    }
                }
            }

            return closestWall;
        }
        catch (Exception)
        {
            // Any exception, including one thrown when Input is not a WallOpeningBaseInputDTO,
            // ends up as null. Build then reports that the opening must lie on a wall.
            return null;
        }
    }

    /// <summary>
    /// 通过boundingBox查找最近墙体点, 并移动适当距离
    /// </summary>
    /// <param name="boundingBox"></param>
    /// <param name="width"></param>
    /// <returns></returns>
    protected Point3d FindClosestWallPointByBoundingBox(BoundingBox boundingBox, int width, long typicalFloorId)
    {
        // Takes walls on the given floor whose base-curve box intersects the given box, in Shapes
        // order. The first wall whose closest point to the box centre is at least width / 2 from
        // both curve ends wins.
        foreach (WallOutputDto wall in Workspace.Instance.Shapes.OfType<WallOutputDto>()
                                                .Where(x => x.TypicalFloorId == typicalFloorId)
                                                .Where(x => BoundingBox
                                                    .Intersection(x.BaseCurve.GetBoundingBox(true), boundingBox)
                                                    .IsValid))
        {
            // ClosestPoint is called without a distance limit, so it only supplies the curve
            // parameter here.
            wall.BaseCurve.ClosestPoint(boundingBox.Center, out double number);
            Point3d movedPoint = wall.BaseCurve.PointAt(number);

            // width / 2 is integer division, so width 901 gives a margin of 450.
            if (movedPoint.DistanceTo(wall.BaseCurve.PointAtStart) < width / 2 ||
                movedPoint.DistanceTo(wall.BaseCurve.PointAtEnd) < width / 2)
            {
                continue;
            }
            else
            {
                // The point is pushed 10 units off the wall line toward the box centre. With a
                // centre 200 units from the line, the result lies 10 units from the line on that
                // side.
                Vector3d vector3D = boundingBox.Center - movedPoint;
                vector3D /= vector3D.Length;
                return movedPoint + vector3D * 10;
            }
        }

        // With no qualifying wall the result is default(Point3d), the world origin.
        return default;
    }

    public override void Build()
    {
        // Rebuilds the geometry first. The preview steps below run only when that left ErrorMsg
        // null.
        Build(Input!);

        if (ErrorMsg == null)
        {
            // ShowHitText is a virtual hook, and DrawDimensionLines draws through the current
            // point-draw event arguments.
            ShowHitText();
            DrawDimensionLines();
            var wallOpeningBaseInputDTO = Input as WallOpeningBaseInputDTO;
            // Preview shows the base curve, the outline and any frame lines that
            // GenerateFrameShapes added.
            _previewGeometries.Add(wallOpeningBaseInputDTO.BaseCurve);
            _previewGeometries.Add(wallOpeningBaseInputDTO.Contour);
            if (wallOpeningBaseInputDTO.FrameShape.Count > 0)
            {
                _previewGeometries.AddRange(wallOpeningBaseInputDTO.FrameShape);
            }
        }
    }

    public override void Build(IShapeInput input)
    {
        // The input is swapped in and the error cleared before Clear() and any geometry work, so
        // no message from an earlier build survives.
        Input = input;
        ErrorMsg = null;
        Clear();
        var inputDTO = input as WallOpeningBaseInputDTO;
        // A shape that already exists (Id not 0) takes its point from its stored wall and plane. A
        // new shape with Id 0 keeps the live cursor point.
        if (input.Id != 0)
        {
            UpdateCurrentPoint(inputDTO);
        }

        //从不同门类型转化时使用,使门能落在墙上
        if (input is SideDoorInputDTO sideDoorInputDTO && sideDoorInputDTO.IsConversionFromDifferentDoorType)
        {
            // For a door converted from another door type, the search starts at the old base
            // curve's midpoint moved 5 units along plane Y, just off the wall line.
            _currentPoint = inputDTO.BaseCurve.MidPoint();
            _currentPoint.Transform(Transform.Translation(inputDTO.Plane.YAxis * 5));
        }

        var wall = FindWall(_currentPoint);

        _wallBase = wall;
        _width = inputDTO.Width;

        // Widths under 300 are flagged, but the build continues, so the geometry is still made.
        // Width 299 fails; 300 passes.
        if (_width < 300)
        {
            ErrorMsg = $"宽度小于300";
        }

        // Frame lines are cleared even when no wall is found, so stale frames are not kept.
        inputDTO.FrameShape.Clear();



        // Order matters: Thickness and Plane must be set before GenerateContour and
        // GenerateBaseCurve read them. GenerateFrameShapes needs the new BaseCurve.
        if (wall != null)
        {
            inputDTO.DisplayHeight = wall.DisplayHeight;
            inputDTO.Thickness = wall.LeftWidth + wall.RightWidth;
            inputDTO.WallId = wall.Id;
            inputDTO.Plane = GetPlane(wall);
            GenerateContour(inputDTO);
            GenerateBaseCurve(inputDTO);
            GenerateFrameShapes(inputDTO);
            GenerateSlabContour(inputDTO);
            ClearSillLines(inputDTO);
            // The bool result is dropped; what matters here is that ErrorMsg and CompetitorId are
            // set on failure.
            IsPlacementValid();
        }
        else
        {
            // Without a wall, Plane, Contour and BaseCurve keep whatever values the input already
            // held.
            ErrorMsg = $"请注意，{inputDTO?.Name}必须位于墙体上";
        }
    }

    /// <summary>
    /// 移动到目标点
    /// </summary>
    /// <param name="placed"></param>
    /// <param name="deleted"></param>
    /// <returns></returns>
    public async Task PlaceTo(IShapeInput placed, IShapeInput? deleted = null)
    {
        // GetMovedInputDone may record an out-of-bounds error, and Build then resets ErrorMsg to
        // null. The move error is therefore saved and restored, so it still blocks the commit.
        ErrorMsg = null;
        GetMovedInputDone(placed);
        string moveErrorMsg = ErrorMsg;
        Build(placed);
        if (!string.IsNullOrWhiteSpace(moveErrorMsg))
        {
            ErrorMsg = moveErrorMsg;
        }
        if (string.IsNullOrWhiteSpace(ErrorMsg))
        {
            // Only here is the commit awaited; deleted, when given, is replaced by placed.
            await Workspace.Instance.CommitAsync(placed, deleted);
        }
        else
        {
            Log.Error(ErrorMsg);
        }
    }

    /// <summary>
    /// 当前对象已存在时, 设置初始点为插入点中点
    /// </summary>
    /// <param name="baseDto"></param>
    /// <returns></returns>
    protected void UpdateCurrentPoint(WallOpeningBaseInputDTO baseDto)
    {
        // Looks the wall up by the input's stored WallId; a missing wall falls through to the
        // base-curve fallback.
        var wall = Workspace.Instance.Shapes.OfType<WallOutputDto>()
                            .Where(x => x.Id == baseDto.WallId)
                            .FirstOrDefault();
        if (GetWallCenterCurve(wall, out var wallCenterCurve))
        {
            // The plane origin is projected onto the computed centre curve and then moved 10 units
            // along plane Y. Z is set to the current typical floor's elevation.
            if (wallCenterCurve.ClosestPoint(baseDto.Plane.Origin, out double number))
            {
                var currentPoint = wallCenterCurve.PointAt(number);

                //构造临时的Frame, 进行平移到墙面.
                currentPoint.Transform(Transform.Translation(baseDto.Plane.YAxis * 10));

                _currentPoint = currentPoint;
                _currentPoint.Z = Workspace.Instance.CurrentTypicalFloor.Elevation;
            }
            else
            {
                // If projecting fails, the midpoint of the stored base curve is used at floor
                // elevation.
                _currentPoint = baseDto.BaseCurve.MidPoint();
                _currentPoint.Z = Workspace.Instance.CurrentTypicalFloor.Elevation;
            }
        }
        else
        {
            _currentPoint = baseDto.BaseCurve.MidPoint();
            _currentPoint.Z = Workspace.Instance.CurrentTypicalFloor.Elevation;
        }
    }

    protected virtual void GenerateBaseCurve(WallOpeningBaseInputDTO inputDTO)
    {
        // Width / 2 is integer division when Width is odd. Width 1501 gives a segment from -750 to
        // 750, 1500 long, centred on the plane origin along its X axis.
        var baseCurve = new LineCurve(new Point3d(-inputDTO.Width / 2, 0, 0), new Point3d(inputDTO.Width / 2, 0, 0));
        // Maps the world-XY segment into the opening plane, so the curve lies on the wall centre
        // at the cursor.
        baseCurve.Transform(Transform.PlaneToPlane(Plane.WorldXY, inputDTO.Plane));
        inputDTO.BaseCurve = baseCurve;
    }

    /// <summary>
    /// 绘制门窗矩形框
    /// </summary>
    /// <param name="inputDTO"></param>
    protected virtual void GenerateContour(WallOpeningBaseInputDTO inputDTO)
    {
        // The rectangle spans Width along plane X and Thickness (the wall's left plus right
        // widths) along plane Y, both centred on the origin. Width 900 in a 200-thick wall gives
        // 900 by 200. The reversed intervals only change the corner order.
        var rectangle = new Rectangle3d(inputDTO.Plane,
                                        new Interval(inputDTO.Width / 2, -inputDTO.Width / 2),
                                        new Interval(inputDTO.Thickness / 2, -inputDTO.Thickness / 2));
        inputDTO.Contour = rectangle.ToPolyline().ToPolylineCurve();
    }

    protected virtual void GenerateFrameShapes(WallOpeningBaseInputDTO inputDTO)
    {
        // Relies on BaseCurve being a LineCurve, which the base GenerateBaseCurve supplies.
        inputDTO.FrameShape.Clear();
        LineCurve lineCurve = inputDTO.BaseCurve as LineCurve;
        LineCurve lineCurveT = new LineCurve(lineCurve);
        LineCurve lineCurveT1 = new LineCurve(lineCurve);
        lineCurveT.Translate(-inputDTO.Plane.YAxis * 25);
        lineCurveT1.Translate(inputDTO.Plane.YAxis * 25);
        inputDTO.FrameShape.Add(lineCurveT);
        inputDTO.FrameShape.Add(lineCurveT1);

        return;
    }

    /// <summary>
    /// 绘制洞口Slab梁生成
    /// </summary>
    /// <param name="inputDTO"></param>
    protected virtual void GenerateSlabContour(WallOpeningBaseInputDTO inputDTO)
    {
        // Base does nothing; types that need a slab outline override it.
        return;
    }

    /// <summary>
    /// 清除带线
    /// </summary>
    /// <param name="inputDTO"></param>
    protected virtual void ClearSillLines(WallOpeningBaseInputDTO inputDTO)
    {
        // Build calls this, so the base build ends with an empty sill-line list; GenerateSillLines
        // is a separate step.
        inputDTO.SillLine = new List<Curve>();
        return;
    }

    /// <summary>
    /// 生成带线
    /// </summary>
    /// <param name="inputDTO"></param>
    protected virtual void GenerateSillLines(WallOpeningBaseInputDTO inputDTO)
    {
        inputDTO.SillLine = new List<Curve>();

        // Needs a contour that can be read as a polyline; otherwise ErrorMsg records the failure.
        if (inputDTO.Contour != null && inputDTO.Contour.TryGetPolyline(out var polyline))
        {
            // 0.01 is the angle tolerance, and true also merges across the seam, so a rectangular
            // outline comes down to four edges.
            polyline.MergeColinearSegments(0.01, true);

            // Edges sorted by length. For the usual opening, wider than the wall is thick, the two
            // shortest are the edges across the wall, and they are always sill lines. For 900 by
            // 200, both 200 edges are added and the two 900 edges go to SelectSillLine.
            List<Line> linesTemp = polyline.GetSegments().OrderBy(x => x.Length).ToList();
            inputDTO.SillLine.Add(new LineCurve(linesTemp[0]));
            inputDTO.SillLine.Add(new LineCurve(linesTemp[1]));
            linesTemp.RemoveAt(0);
            linesTemp.RemoveAt(0);

            inputDTO.SillLine.AddRange(SelectSillLine(linesTemp, inputDTO.BottomHeight));
        }
        else
        {
            ErrorMsg = "槛线生成失败";
        }
    }

    /// <summary>
    /// 算法同添加
    /// </summary>
    /// <param name="lines">此为墙体轮廓减去中线,所以此为两条线段之和</param>
    /// <returns></returns>
    protected List<Curve> SelectSillLine(List<Line> lines, int bottomHeight)
    {
        #region 重复代码
        // Needs _wallBase to be set, as Build does. Only rooms and floor rooms on the current
        // typical floor that list this wall are tested.
        var rooms = Workspace.Instance.Shapes.OfType<RoomOutputDto>()
            .Where(x => x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id && x.WallIds.Contains(_wallBase.Id))
                .ToList();

        var floorRooms = Workspace.Instance.Shapes.OfType<FloorRoomOutputDTO>()
            .Where(x => x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id && x.WallIds.Contains(_wallBase.Id))
                .ToList();
        #endregion

        List<Curve> curves = new List<Curve>();
        for (int i = 0; i < lines.Count; i++)
        {
            //找到此墙线段是否在房间中
            var midPoint = lines[i].GetMidPoint();

            // -1 means no room or floor room has the segment's midpoint on its boundary.
            int foundRoomIndex = -1;
            int foundFloorRoomIndex = -1;
            for (int j = 0; j < rooms.Count; j++)
            {
                // Coincident means the midpoint lies on the boundary within 5 units, not inside
                // the room.
                if (rooms[j].Boundary.Contains(midPoint, Plane.WorldXY, 5) == PointContainment.Coincident)
                {
                    foundRoomIndex = j;
                    break;
                }
            }

            for (int j = 0; j < floorRooms.Count; j++)
            {
                if (floorRooms[j].Contour.Contains(midPoint, Plane.WorldXY, 5) == PointContainment.Coincident)
                {
                    foundFloorRoomIndex = j;
                    break;
                }
            }

            //如果不在房间里,只要墙的底部高程和门窗一致,则为带线
            if (foundRoomIndex == -1 && foundFloorRoomIndex == -1)
            {
                if (bottomHeight != _wallBase.BottomHeight)
                {
                    curves.Add(new LineCurve(lines[i]));
                }
            }
            //如果线在楼板筒里,为带线
            else if (foundFloorRoomIndex != -1)
            {
                curves.Add(new LineCurve(lines[i]));
            }
            //如果线在房间里,墙是外墙,添加带线
            else if (rooms[foundRoomIndex].IsExterior)
            {
                curves.Add(new LineCurve(lines[i]));
            }
            //如果线在房间里,墙不是外墙,墙的底部高程和门窗一致,不是带线
            else if (bottomHeight != rooms[foundRoomIndex].BottomHeight)
            {
                curves.Add(new LineCurve(lines[i]));
            }

        }
        return curves;
    }
    #endregion

    #region Events

    protected override void OnMouseMove(GetPointDrawEventArgs e)
    {
        // Forwards to the base class without extra work.
        base.OnMouseMove(e);
    }

    /// <summary>
    /// Empty hook that subclasses fill to show text during Build's preview.
    /// </summary>
    protected virtual void ShowHitText()
    {
    }

    protected bool IsPlacementValid()
    {
        // Three checks in order, returning at the first failure: vertical fit in the wall, overlap
        // with other openings on the same walls, and how many walls the opening crosses.
        WallOpeningBaseInputDTO inputDto = Input as WallOpeningBaseInputDTO;
        var wallOutputDto = Workspace.Instance.Shapes.OfType<WallOutputDto>().Where(x => x.Id == inputDto.WallId)
            .FirstOrDefault();
        if (wallOutputDto != null)
        {
            // The opening must lie within the wall's height. For a wall at 0 and 3000 high, bottom
            // 900 with height 2100 reaches 3000 and passes; height 2200 reaches 3100 and fails. If
            // the wall is not found, this check is skipped.
            if (inputDto.BottomHeight < wallOutputDto.BottomHeight ||
                inputDto.BottomHeight + inputDto.Height >
                wallOutputDto.BottomHeight + wallOutputDto.Height)
            {
                ErrorMsg = "结合当前墙的高度和离地高度，不能放置该门窗洞口";
                return false;
            }
        }

        List<WallOpeningBaseOutputDTO> wallOpenings = GetWallOpeningsOnWall(inputDto.WallId);
        List<BoundingBox> boundingBoxs = new List<BoundingBox>();
        // Without a contour the overlap and crossing checks cannot run, so the position is
        // accepted.
        if (inputDto.Contour == null)
        {
            return true;
        }

        foreach (WallOpeningBaseOutputDTO wallOpening in wallOpenings)
        {
            // Each opening's contour box is measured in its own plane and mapped back to world
            // space. A flat outline's box has no depth, so it is joined with a copy raised 10
            // units, giving boxes that intersect with real volume.
            Transform xformW = Transform.PlaneToPlane(wallOpening.Plane, Plane.WorldXY);
            BoundingBox bbW = wallOpening.Contour.GetBoundingBox(xformW);
            Transform xformInverse;
            xformW.TryGetInverse(out xformInverse);
            bbW.Transform(xformInverse);
            BoundingBox bbT1 = bbW.DeepClone();
            bbT1.Transform(Transform.Translation(Vector3d.ZAxis * 10));
            boundingBoxs.Add(BoundingBox.Union(bbW, bbT1));
        }

        // The same 10-unit thickening is applied to this opening's contour box so the two are
        // comparable.
        Transform xform = Transform.PlaneToPlane(inputDto.Plane, Plane.WorldXY);
        BoundingBox bb = inputDto.Contour.GetBoundingBox(xform);
        Transform xformInverse1;
        xform.TryGetInverse(out xformInverse1);
        bb.Transform(xformInverse1);
        BoundingBox bbT = bb.DeepClone();
        bbT.Transform(Transform.Translation(Vector3d.ZAxis * 10));
        bb = BoundingBox.Union(bb, bbT);

        for (int i = 0; i < boundingBoxs.Count; ++i)
        {
            // boundingBoxs was filled in the same order as wallOpenings, so index i names the
            // blocking opening recorded in CompetitorId.
            if (BoundingBox.Intersection(boundingBoxs[i], bb).IsValid)
            {
                ErrorMsg = "当前位置已存在门窗洞口，无法放置";
                CompetitorId = wallOpenings[i].Id;
                return false;
            }
        }

        // Counts walls on the current floor whose segments' box, thickened 10 in Z, overlaps this
        // opening's box by more than 10 cubic units. Thinner contact is treated as touching.
        var allWalls = Workspace.Instance.Shapes.OfType<WallOutputDto>()
                                .Where(x => x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id)
                                .ToList();
        int count = 0;
        bool bIllegal = false;
        for (int i = 0; i < allWalls.Count; ++i)
        {
            WallOutputDto otherWall = allWalls[i];
            BoundingBox otherBoundingBox1 = otherWall.Segments.GetBoundingBox(otherWall.Plane);
            //正负厚度交叉区域
            BoundingBox boundingBoxOtherUp = otherBoundingBox1.DeepClone();
            boundingBoxOtherUp.Transform(Transform.Translation(Vector3d.ZAxis * 10));
            BoundingBox tempBoundingBox = BoundingBox.Union(otherBoundingBox1, boundingBoxOtherUp);
            //当前属性窗和其他隔墙重叠
            BoundingBox intersectionBoundingBox = BoundingBox.Intersection(tempBoundingBox, bb);

            if (!intersectionBoundingBox.IsValid || intersectionBoundingBox.Volume <= 10)
            {
                continue;
            }

            ++count;
            // Corner window types may cross two walls and every other type one. A door whose box
            // also cuts into a crossing partition counts 2 and fails.
            if (inputDto is CornerBayWindowInputDTO || inputDto is CornerWindowInputDTO)
            {
                if (count > 2)
                {
                    bIllegal = true;
                    break;
                }
            }
            else
            {
                if (count > 1)
                {
                    bIllegal = true;
                    break;
                }
            }
        }

        if (bIllegal)
        {
            ErrorMsg = "非法区域";
            return false;
        }

        return true;
    }

    /// <summary>
    /// 绘制墙体的中线开始到洞口的线
    /// </summary>
    protected void DrawDimensionLines()
    {
        // Does nothing unless _wallBase yields a centre curve. Draws through
        // _getPointDrawEventArgs, so it is tied to the point-draw preview.
        WallOpeningBaseInputDTO dto = Input as WallOpeningBaseInputDTO;
        if (GetWallCenterCurve(_wallBase, out var curve))
        {
            //构造洞口标注需要用的plane, 对墙心线投影
            Transform xtrans = Transform.PlaneToPlane(dto.Plane, Plane.WorldXY);

            long wallId = _wallBase.Id;
            // With no other openings on the wall, DynamicLocate on the wall does the dimensioning
            // instead.
            var wallOpeningBaseOutputDTOs = GetWallOpeningsOnWall(wallId);

            if (wallOpeningBaseOutputDTOs.Any())
            {
                //获得壁龛的线, 分割其他洞口对中线的分割点
                var borderPlane = _wallBase.PlaneAtBorder(_getPointDrawEventArgs.CurrentPoint,
                                                       out var wallLine);
                // wallLine is the border line returned by PlaneAtBorder for the current point, and
                // borderPlane gives the offset direction for the labels.
                if (wallLine != null)
                {
                    var otherWallOpeningBaseCurve =
                        wallOpeningBaseOutputDTOs.Select(x => x.BaseCurve).ToList();
                    List<Point3d> allPoints = new List<Point3d>();

                    foreach (var item in otherWallOpeningBaseCurve)
                    {
                        // Both ends of every other opening are projected onto the border line;
                        // those that cannot be projected are skipped.
                        if (wallLine.ClosestPoint(item.PointAtStart, out var p))
                        {
                            allPoints.Add(wallLine.PointAt(p));
                        }

                        if (wallLine.ClosestPoint(item.PointAtEnd, out var p1))
                        {
                            allPoints.Add(wallLine.PointAt(p1));
                        }
                    }

                    if (allPoints.Any())
                    {
                        //加入墙线的起点和终点
                        allPoints.Add(new Point3d(wallLine.PointAtStart));
                        // The border line's own ends are added, so the wall ends can bound the
                        // span when no opening lies on one side.
                        allPoints.Add(new Point3d(wallLine.PointAtEnd));
                        
                        //将点投影到平面上
                        List<Point3d> splitPointsToPlane = new List<Point3d>();
                        allPoints.ForEach(x =>
                        {
                            Point3d point = new Point3d(x); point.Transform(xtrans);
                            splitPointsToPlane.Add(point);
                        });

                        //寻找在门窗的两边
                        int indexLeft = -1;
                        // Finds the nearest point with negative local X (left) and the nearest
                        // with positive X (right). For X values -1200, -300, 450 and 2000 the left
                        // is -300 and the right 450; a point at exactly 0 is ignored.
                        int indexRight = -1;
                        double x1 = double.MaxValue;
                        double x2 = double.MaxValue;
                        for (int i = 0; i < splitPointsToPlane.Count; i++)
                        {
                            if (splitPointsToPlane[i].X < 0)
                            {
                                if (-splitPointsToPlane[i].X < x1)
                                {
                                    x1 = -splitPointsToPlane[i].X;
                                    indexLeft = i;
                                }
                            }
                            if (splitPointsToPlane[i].X > 0)
                            {
                                if (splitPointsToPlane[i].X < x2)
                                {
                                    x2 = splitPointsToPlane[i].X;
                                    indexRight = i;
                                }
                            }
                        }

                        //只有在两边的时候绘制
                        double left, right;
                        // Drawing happens only when both sides were found and project back onto
                        // the line; otherwise this path draws nothing.
                        if (indexLeft != -1 &&
                            indexRight != -1 &&
                            wallLine.ClosestPoint(allPoints[indexLeft], out left) &&
                            wallLine.ClosestPoint(allPoints[indexRight], out right))
                        {
                            // The border line is cut down to the free span between the
                            // neighbouring openings or wall ends.
                            wallLine = new LineCurve(wallLine.PointAt(left), wallLine.PointAt(right));
                            if (SplitPointsOnCurve(wallLine, _getPointDrawEventArgs.CurrentPoint, _width,
                                                   out var pointAt, out var splitPoints))
                            {
                                // The split centre is snapped onto the wall centre curve and
                                // becomes the new plane origin with the same axes. This moves
                                // Input's plane during the preview.
                                curve.ClosestPoint(pointAt, out double number);
                                pointAt = curve.PointAt(number);
                                dto.Plane = new Plane(pointAt, dto.Plane.XAxis, dto.Plane.YAxis);
                                // With a non-zero width there are four split points, so three
                                // dimensions are drawn: left gap, opening and right gap.
                                for (int i = 0; i < splitPoints.Count - 1; i++)
                                {
                                    var lineTemp = new LineCurve(splitPoints[i], splitPoints[i + 1]);
                                    // Each dimension is moved 300 units along the border plane's
                                    // Y. Two arrows run from points 200 either side of the
                                    // midpoint out to the segment ends, with the rounded length as
                                    // text 100 high.
                                    lineTemp.Translate(borderPlane.YAxis * 300);
                                    Point3d midPoint = lineTemp.MidPoint();
                                    var textPoint = midPoint.MoveBy(lineTemp, -200);
                                    var textPoint1 = midPoint.MoveBy(lineTemp, 200);

                                    _getPointDrawEventArgs.Display.DrawArrow(
                                        new Line(textPoint, lineTemp.PointAtStart),
                                        Color.LightGray);
                                    _getPointDrawEventArgs.Display.DrawArrow(new Line(textPoint1, lineTemp.PointAtEnd),
                                                                             Color.LightGray);
                                    _getPointDrawEventArgs.Display.Draw3dText(
                                        Math.Round(lineTemp.GetLength()).ToString(), Color.LightGray,
                                        new Plane(midPoint, borderPlane.Normal), 100, null, false, false,
                                        TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
                                }
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Other openings exist but none projected onto the line, so DynamicLocate
                        // draws instead.
                        _wallBase.DynamicLocate(_getPointDrawEventArgs, _width);
                        return;
                    }
                }
            }
            else
            {
                _wallBase.DynamicLocate(_getPointDrawEventArgs, _width);
            }
        }
    }

    /// <summary>
    /// 查找同条墙线上的门窗
    /// </summary>
    /// <param name="wallId"></param>
    /// <returns></returns>
    protected List<WallOpeningBaseOutputDTO> GetWallOpeningsOnWall(long wallId)
    {
        // Corner window types take both wall ids from Input and ignore the wallId argument; other
        // types use the argument. Zero ids are dropped, and an empty id list gives an empty
        // result.
        List<WallOpeningBaseOutputDTO> result = new List<WallOpeningBaseOutputDTO>();

        //直角及二邻路角窗有两个墙线ID
        List<long> wallIds = new List<long>();
        if (Input is CornerWindowInputDTO cornerWindowInputDTO)
        {
            long firstWallId = cornerWindowInputDTO.FirstWallId;
            long secondWallId = cornerWindowInputDTO.SecondWallId;
            wallIds.AddIf(x => x != 0, firstWallId);
            wallIds.AddIf(x => x != 0, secondWallId);
        }
        else if (Input is CornerBayWindowInputDTO cornerBayWindowInputDTO)
        {
            long firstWallId = cornerBayWindowInputDTO.FirstWallId;
            long secondWallId = cornerBayWindowInputDTO.SecondWallId;
            wallIds.AddIf(x => x != 0, firstWallId);
            wallIds.AddIf(x => x != 0, secondWallId);
        }
        else
        {
            wallIds.AddIf(x => x != 0, wallId);
        }


        if (wallIds.Any())
        {
            //获得同类墙体的所有洞口
            List<WallOpeningBaseOutputDTO> wallOpenings = Workspace.Instance.Shapes.OfType<WallOpeningBaseOutputDTO>()
                                                               .Where(x => x.Id != Input!.Id &&
                                                                           x.TypicalFloorId ==
                                                                           Workspace.Instance.CurrentTypicalFloor.Id)
                                                               .ToList();
            if (DeleteDto != null)
            {
                wallOpenings.RemoveWhere(x => x.Id == DeleteDto.Id);
            }

            foreach (var wallOpening in wallOpenings)
            {
                //筛选带形窗和角窗及二连角窗, 他们有两个墙id
                if (wallOpening is CornerBayWindowOutputDTO cornerBayWindowOutputDTO)
                {
                    if (wallIds.Contains(cornerBayWindowOutputDTO.FirstWallId) ||
                        wallIds.Contains(cornerBayWindowOutputDTO.SecondWallId))
                    {
                        result.Add(wallOpening);
                    }
                }
                else if (wallOpening is CornerWindowOutputDTO cornerWindowOutputDTO)
                {
                    if (wallIds.Contains(cornerWindowOutputDTO.FirstWallId) ||
                        wallIds.Contains(cornerWindowOutputDTO.SecondWallId))
                    {
                        result.Add(wallOpening);
                    }
                }
                else
                {
                    if (wallIds.Contains(wallOpening.WallId) && wallOpening.Contour != null)
                    {
                        result.Add(wallOpening);
                    }
                }
            }
            return result;
        }

        return result;
    }

    /// <summary>
    /// 获得原始墙体线, 根据BottomHeight过滤一部分墙体
    /// </summary>
    /// <param name="wallDto"></param>
    /// <returns></returns>
    protected bool GetWallCenterCurve(WallBaseOutputDto wallDto, out Curve centerCurve)
    {
        // Returns false with a null curve when there is no wall, so callers skip the centre-curve
        // work.
        if (wallDto == null)
        {
            centerCurve = null;
            return false;
        }

        // The right border is offset in world XY by minus half the total thickness, using integer
        // division. Widths 100 and 150 give 250, so the offset is -125.
        int offsetWidth = wallDto.LeftWidth + wallDto.RightWidth;
        centerCurve = wallDto.RightBorder.DuplicateCurve();
        centerCurve = centerCurve.Offset(Plane.WorldXY, -offsetWidth / 2, 1, CurveOffsetCornerStyle.None)[0];
        return true;
    }

    /// <summary>
    /// 获得目标点在Curve的分割点。分割点可能有两个。我们取左右最近的有效点
    /// </summary>
    /// <param name="Origin">当前光标位置</param>
    /// <param name="curve">目标线</param>
    /// <param name="width">门窗宽度</param>
    /// <param name="newOrigin">门窗中线点</param>
    /// <param name="splitPoints">分割点列表</param>
    /// <returns></returns>
    protected bool SplitPointsOnCurve(Curve curve, Point3d Origin, int width, out Point3d newOrigin,
        out List<Point3d> splitPoints)
    {
        //这个对墙体认为是左右无差别的
        int pointOrder = 1;
        // pointOrder is 1 when the cursor is nearer the line's start or equally near, else -1. The
        // shift below then points toward the nearer end.
        if (Origin.DistanceToSquared(curve.PointAtStart) > Origin.DistanceToSquared(curve.PointAtEnd))
        {
            pointOrder = -1;
        }

        //1. 首先找到最近的点
        if (curve.ClosestPoint(Origin, out double number))
        {
            //2.  上面找到的点,视为门窗的中点. 门窗两端必须不在门窗块上, 将点向门窗中心方向移动门窗宽度的一半
            Point3d closestPoint = curve.PointAt(number);
            // Moves half a width toward the nearer end so that this edge of the opening is what
            // ClosestFiftyPoint adjusts, then moves back to get the centre.
            Vector3d direction = (curve.PointAtStart - closestPoint) * pointOrder;
            direction.Unitize();

            // Line (0,0)-(3000,0), cursor at X 800, width 900: nearer the start, so the shift goes
            // to X 350. If ClosestFiftyPoint keeps 350, the centre returns to 800.
            closestPoint.Transform(Transform.Translation(direction * width / 2));

            //3.  该点有可能不在线上, 找距离再一条线上最近的点
            closestPoint = curve.ClosestFiftyPoint(closestPoint);

            //4.  这个是该线最终到门窗的中心点
            closestPoint.Transform(Transform.Translation(-direction * width / 2));
            newOrigin = closestPoint;

            // A zero width gives three points: start, centre and end.
            if (width == 0)
            {
                splitPoints = new List<Point3d>() { curve.PointAtStart, newOrigin, curve.PointAtEnd };
            }
            else
            {
                // The sides lie half a width either way along the line. In the example that gives
                // 0, 350, 1250, 3000.
                direction = curve.PointAtStart - newOrigin;
                direction.Unitize();
                Point3d startSidePoint = new Point3d(newOrigin);
                startSidePoint.Transform(Transform.Translation(direction * width * 0.5));
                Point3d endSidePoint = new Point3d(newOrigin);
                endSidePoint.Transform(Transform.Translation(-direction * width * 0.5));
                splitPoints = new List<Point3d>()
                    { curve.PointAtStart, startSidePoint, endSidePoint, curve.PointAtEnd };
            }

            return true;
        }

        // If the cursor cannot be projected, the method fails with no split points.
        newOrigin = default;
        splitPoints = null;
        return false;
    }

    /// <summary>
    /// 判断是否为外墙
    /// </summary>
    /// <param name="wall"></param>
    /// <returns></returns>
    private bool IsExteriorWall(WallOutputDto wall)
    {
        // Counts a wall as exterior if any floor room on the current floor lists it, or if any
        // room marked IsExterior there lists it.
        var floorToRooms = Workspace.Instance.Shapes.OfType<FloorRoomOutputDTO>()
                                    .Where(x => x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id)
                                    .ToList();
        foreach (var floorRoom in floorToRooms)
        {
            if (floorRoom.WallIds != null && floorRoom.WallIds.Contains(wall.Id))
            {
                return true;
            }
        }

        var rooms = Workspace.Instance.Shapes.OfType<RoomOutputDto>()
                             .Where(x => x.IsExterior &&
                                         x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id)
                             .ToList();
        foreach (var room in rooms)
        {
            if (room.WallIds != null && room.WallIds.Contains(wall.Id))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 通过光标指向的位置查找到最近墙体和第二近的墙体作为联动墙体，墙体们和点(墙相连的点)的最大距离maxDistance
    /// 干隔墙的最小长度minLength
    /// cornerPoint:墙相连的点
    /// wall:最近墙体
    /// secondWall:第二近墙体
    /// </summary>
    /// <param name="currPoint"></param>
    /// <param name="maxDistance"></param>
    /// <param name="minLength"></param>
    /// <param name="wall"></param>
    /// <param name="secondWall"></param>
    /// <returns></returns>
    public bool FindTwoIntersectingWalls(Point3d currPoint, double maxDistance, double minLength, ref Point3d cornerPoint,
                                         ref WallOutputDto wall, ref WallOutputDto secondWall)
    {
        // Uses the same height filter as FindWall, and ignores walls whose base curve is no longer
        // than minLength.
        var dto = Input as WallOpeningBaseInputDTO;
        wall = null;
        secondWall = null;

        // Walls are grouped by their exact endpoint coordinates, so two walls share a junction
        // only when their endpoints are equal with no tolerance.
        Dictionary<Point3d, List<WallOutputDto>> dictionary = new Dictionary<Point3d, List<WallOutputDto>>();

        //过滤BottomHeight不合理墙体
        List<WallOutputDto> walls = Workspace.Instance.Shapes.OfType<WallOutputDto>()
                                             .Where(x => x.TypicalFloorId ==
                                                         Workspace.Instance.CurrentTypicalFloor.Id)
                                             .ToList().Where(x =>
                                             {
                                                 if (dto.BottomHeight >= x.BottomHeight &&
                                                     dto.BottomHeight < x.BottomHeight + x.Height)
                                                 {
                                                     return true;
                                                 }
                                                 else
                                                 {
                                                     return false;
                                                 }
                                             }).ToList();

        foreach (WallOutputDto item in walls.Where(a =>
                                                       a.BaseCurve != null && a.BaseCurve.GetLength() > minLength)
                                            .ToArray())
        {
            if (item.BaseCurve != null && item.BaseCurve.GetLength() > minLength)
            {
                if (!dictionary.ContainsKey(item.BaseCurve.PointAtStart))
                {
                    dictionary.Add(item.BaseCurve.PointAtStart, new List<WallOutputDto>());
                }

                dictionary[item.BaseCurve.PointAtStart].Add(item);
                if (!dictionary.ContainsKey(item.BaseCurve.PointAtEnd))
                {
                    dictionary.Add(item.BaseCurve.PointAtEnd, new List<WallOutputDto>());
                }

                dictionary[item.BaseCurve.PointAtEnd].Add(item);
            }
        }

        // The junction distance threshold stays maxDistance + 1 for every junction. The start
        // values 1e7 and 2e7 mean walls farther than that are never picked.
        double minDistance = maxDistance + 1;
        double nearestDis = 10000000;
        double secondNearestDis = 20000000;
        foreach (KeyValuePair<Point3d, List<WallOutputDto>> item in dictionary)
        {
            Point3d point = new Point3d(currPoint);
            point.Z = item.Key.Z;
            // Only junctions where two or more walls meet and which lie within the threshold of
            // the cursor are tested. The cursor's Z here is its own; the copy used for wall
            // distances takes the junction's Z.
            if (item.Value.Count > 1 && currPoint.DistanceTo(item.Key) < minDistance)
            {
                foreach (WallOutputDto w in item.Value)
                {
                    Point3d p = w.BaseCurve.ClosestFiftyPoint(point);
                    double dis = point.DistanceTo(p);
                    if (dis < nearestDis)
                    {
                        // A new nearest wall pushes the previous nearest down to second place, so
                        // the pair stays ordered across all junctions.
                        secondNearestDis = nearestDis;
                        secondWall = wall;
                        nearestDis = dis;
                        wall = w;
                    }
                    else if (dis < secondNearestDis && w != wall)
                    {
                        secondNearestDis = dis;
                        secondWall = w;
                    }

                    // cornerPoint changes only when both current walls end at this junction, so it
                    // can keep an earlier value. The result needs only that both walls were found.
                    if (wall != null && secondWall != null && item.Value.Contains(wall) && item.Value.Contains(secondWall))
                    {
                        // The corner is the junction at which both walls of the current pair end.
                        cornerPoint = item.Key;
                    }
                }
            }
        }
        return wall != null && secondWall != null;
    }

    /// <summary>
    /// 根据目标的Input信息, 现实已经确定的图元.
    /// </summary>
    /// <param name="input"></param>
    protected virtual void GetMovedInputDone(IShapeInput input)
    {
        // Rebuilds placement from a stored input, using its plane origin as the point. The wall
        // comes from SketchPlugin.FindWall with a 200-unit range.
        WallOpeningBaseInputDTO inputDTO = input as WallOpeningBaseInputDTO;
        if (inputDTO != null)
        {
            Point3d currentPoint = inputDTO.Plane.Origin;
            _currentPoint = currentPoint;
            WallOutputDto wall = SketchPlugin.FindWall(currentPoint, 200);
            _width = inputDTO.Width;

            inputDTO.FrameShape.Clear();

            if (wall != null)
            {
                inputDTO.Thickness = wall.LeftWidth + wall.RightWidth;
                inputDTO.WallId = wall.Id;

                // The origin must be at least Width / 2 (integer division) from both ends of the
                // wall's base curve. Width 900 with the origin 400 from the start fails; the plane
                // is then left unchanged.
                if (currentPoint.DistanceTo(wall.BaseCurve.PointAtStart) < inputDTO.Width / 2 ||
                    currentPoint.DistanceTo(wall.BaseCurve.PointAtEnd) < inputDTO.Width / 2)
                {
                    ErrorMsg = $"请注意，{inputDTO?.Name}超出墙体边界";
                    return;
                }

                // GetPlane reads the _currentPoint set just above, so the plane follows the stored
                // origin.
                inputDTO.Plane = GetPlane(wall);
            }
            else
            {
                ErrorMsg = $"请注意，{inputDTO?.Name}必须位于墙体上";
            }
        }
    }

    protected override void SetMenuHandlerMap()
    {
        base.SetMenuHandlerMap();
        // Corner window types get two entries: "move" as the English name bound to CopyNew, and
        // the format brush; none is bound to BeginMove. Other types get move, draw and format
        // brush.
        if (Input is CornerBayWindowInputDTO || Input is CornerWindowInputDTO)
        {
            _menuHandlerMap.Add(new MenuView() { DisplayName = "绘制", EnglishName = "move" }, CopyNew);
            _menuHandlerMap.Add(new MenuView() { DisplayName = "格式刷", EnglishName = "FormatApply" }, FormatApply);
        }
        else
        {
            _menuHandlerMap.Add(new MenuView() { DisplayName = "移动", EnglishName = "move" }, BeginMove);
            _menuHandlerMap.Add(new MenuView() { DisplayName = "绘制", EnglishName = "CopyNew" }, CopyNew);
            _menuHandlerMap.Add(new MenuView() { DisplayName = "格式刷", EnglishName = "FormatApply" }, FormatApply);
        }
    }

    protected void BeginMove()
    {
        // A deep copy of the current input is held as DeleteDto while the interactive command
        // runs, so its commits replace the original. It is cleared once RunCommand returns.
        DeleteDto = Input.DeepClone();
        RunCommand(Workspace.Instance.RhinoDoc, RunMode.Interactive);
        DeleteDto = null;
    }

    protected void CopyNew()
    {
        // A copy adds a new shape: DeleteDto is cleared and the copy flag is up only for the
        // duration of RunCommand.
        DeleteDto = null;
        _isFromCopy = true;
        RunCommand(Workspace.Instance.RhinoDoc, RunMode.Interactive);
        _isFromCopy = false;
    }

    protected void FormatApply()
    {
        DeleteDto = null;
        // Format application is handed to WallOpeningBaseFormatObject with the current input.
        WallOpeningBaseFormatObject sketchBaseFormatObject =
            new WallOpeningBaseFormatObject(Input as SketchBaseInputDto);
        sketchBaseFormatObject.ExcuteCommand();
    }

    protected virtual void GenerateLintels(WallOpeningBaseInputDTO inputDTO)
    {
        // Geometry comes from Input; the parameter only supplies WallId for the wall lookup.
        WallOpeningBaseInputDTO dto = Input as WallOpeningBaseInputDTO;
        var wallOutputDto = Workspace.Instance.Shapes.OfType<WallOutputDto>().Where(x => x.Id == inputDTO.WallId)
            .FirstOrDefault();
        if (wallOutputDto != null)
        {
            //过梁对象
            var lintelInputDTO = new LintelInputDTO();
            lintelInputDTO.TypicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
            lintelInputDTO.TypicalFloorName = Workspace.Instance.CurrentTypicalFloor.Name;
            lintelInputDTO.BuildingId = Workspace.Instance.BuildingId;
            lintelInputDTO.Type = SectionType.SolidRectangle;
            lintelInputDTO.SectionTypeStr = SectionType.SolidRectangle.ToName();

            // A saved opening reuses its existing lintel's input, so that lintel is updated
            // instead of a fresh one being made.
            if (dto.Id != 0)
            {
                var lintelOutputDto = Workspace.Instance.Shapes.OfType<LintelOutputDTO>()
                                               .Where(x => x.Id == dto.LintelId)
                                               .FirstOrDefault();

                if (lintelOutputDto != null)
                {
                    lintelInputDTO = lintelOutputDto.GetShapeInput() as LintelInputDTO;
                }
            }

            // The lintel section is as wide as the wall is thick and as tall as GetLintelHeight
            // gives.
            int width = wallOutputDto.LeftWidth + wallOutputDto.RightWidth;
            int height = GetLintelHeight();
            Curve lintelCurve = dto.BaseCurve.DuplicateCurve();
            int extendWidth = GetLintelExtendWidth();
            // Extends the base curve by 300 at each end, so a 1500 opening gives a 2100 lintel.
            lintelCurve = lintelCurve.ExtendByLength(extendWidth, extendWidth);
            // Raises the curve to the opening top plus the lintel height, less any Z offset
            // between the plane origin and _currentPoint. Bottom 900, height 2100, width 1500
            // gives lintel height 200 and BottomHeight 3200.
            lintelCurve.Translate(Vector3d.ZAxis * (dto.BottomHeight - (dto.Plane.Origin.Z - _currentPoint.Z) +
                                                    dto.Height + height));
            lintelInputDTO.BottomHeight = dto.BottomHeight + dto.Height + height;
            lintelInputDTO.DisplayHeight = dto.BottomHeight + dto.Height + height;
            lintelInputDTO.BaseCurve = new LineCurve(lintelCurve.PointAtStart, lintelCurve.PointAtEnd);
            lintelInputDTO.RodSection = new SolidRectangleSection { Width = width, Height = height };

            dto.LintelDTO = lintelInputDTO;
        }
    }

    protected virtual void GenerateCoping(WallOpeningBaseInputDTO inputDTO)
    {
        WallOpeningBaseInputDTO dto = Input as WallOpeningBaseInputDTO;
        
        dto.CopingDTO = null;
        // A coping is made only when the sill, adjusted for the origin's Z offset, is at least 80.
        // Otherwise CopingDTO stays null and CopingId is reset to 0.
        if (dto.BottomHeight - (dto.Plane.Origin.Z - _currentPoint.Z) >= 80)
        {
            var wallOutputDto = Workspace.Instance.Shapes.OfType<WallOutputDto>()
                                         .Where(x => x.Id == inputDTO.WallId)
                                         .FirstOrDefault();
            if (wallOutputDto != null)
            {
                //窗台对象
                var copingInputDTO = new CopingInputDTO();
                copingInputDTO.TypicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
                copingInputDTO.TypicalFloorName = Workspace.Instance.CurrentTypicalFloor.Name;
                copingInputDTO.BuildingId = Workspace.Instance.BuildingId;
                copingInputDTO.Type = SectionType.SolidRectangle;

                copingInputDTO.SectionTypeStr = SectionType.SolidRectangle.ToName();
                if (dto.Id != 0)
                {
                    // As with lintels, a saved opening reuses its existing coping's input.
                    var copingOutputDto = Workspace.Instance.Shapes.OfType<CopingOutputDTO>()
                                                   .Where(x => x.Id == dto.CopingId)
                                                   .FirstOrDefault();

                    if (copingOutputDto != null)
                    {
                        copingInputDTO = copingOutputDto.GetShapeInput() as CopingInputDTO;
                    }
                }

                int width = wallOutputDto.LeftWidth + wallOutputDto.RightWidth;
                int height = GetCopingHeight();
                Curve copingCurve = dto.BaseCurve.DuplicateCurve();
                int extendWidth = GetCopingExtendWidth();
                // Extended by 250 at each end and placed at sill level. Its BottomHeight is the
                // sill minus the coping height: width 1500 and sill 900 give height 120, bottom
                // 780, length 2000.
                copingCurve = copingCurve.ExtendByLength(extendWidth, extendWidth);
                copingCurve.Translate(Vector3d.ZAxis * (dto.BottomHeight -
                                                        (dto.Plane.Origin.Z - _currentPoint.Z)));
                copingInputDTO.BottomHeight = dto.BottomHeight - height;
                copingInputDTO.DisplayHeight = dto.BottomHeight - height;
                copingInputDTO.BaseCurve = new LineCurve(copingCurve.PointAtStart, copingCurve.PointAtEnd);
                copingInputDTO.RodSection = new SolidRectangleSection { Width = width, Height = height };
                // A coping taller than the sill is not attached. A 100 sill with a 120 coping
                // passes the 80 test above but is still dropped.
                if (height <= dto.BottomHeight)
                {
                    dto.CopingDTO = copingInputDTO;
                }
            }
        }
        else
        {
            dto.CopingId = 0;
        }
    }

    protected void Instance_ShapeSelect(IShapeInput[] shapes)
    {
        // Acts only when exactly one opening is selected. The key handler is removed before it is
        // added again so it never runs twice.
        if (shapes.Length == 1 && shapes[0] is WallOpeningBaseInputDTO)
        {
            _selctedInput = shapes[0];
            if (_selctedInput.Id == Input.Id)
            {
                Workspace.Instance.KeyEvent -= Shift_Key;
                Workspace.Instance.KeyEvent += Shift_Key;
            }
        }
    }

    protected void Instance_ShapeDeSelect(IShapeOutput[] shapeOutputs, bool isSelectAll)
    {
        // Deselecting all, or deselecting any opening, detaches the key handler.
        if (isSelectAll)
        {
            Workspace.Instance.KeyEvent -= Shift_Key;
            return;
        }

        if (shapeOutputs != null)
        {
            if (shapeOutputs.Any(x => x is WallOpeningBaseOutputDTO))
            {
                Workspace.Instance.KeyEvent -= Shift_Key;
            }
        }
    }

    protected void Instance_OnDelete(IShapeOutput shapeOutput)
    {
        // Deleting any opening detaches this instance's key handler.
        if (shapeOutput != null && shapeOutput is WallOpeningBaseOutputDTO)
        {
            Workspace.Instance.KeyEvent -= Shift_Key;
        }
    }

    private void Shift_Key(int key)
    {
        // For key code 16, flips left and right on the selected opening if it is one of five
        // types, then pushes it through UpdateInputs with an empty property name and value. Other
        // types are ignored.
        if (_selctedInput.Id == Input.Id)
        {
            if (key == 16)
            {
                if (_selctedInput != null)
                {
                    if (_selctedInput is SingleDoorInputDTO)
                    {
                        var input = _selctedInput as SingleDoorInputDTO;
                        input.ReverseRightAndLeft();
                        UpdateInputs(new[] { new KeyValuePair<IShapeInput, (string, object)>(_selctedInput, ("", null)) });
                    }
                    else if (_selctedInput is UnequalDoubleDoorInputDTO)
                    {
                        var input = _selctedInput as UnequalDoubleDoorInputDTO;
                        input.ReverseRightAndLeft();
                        UpdateInputs(new[] { new KeyValuePair<IShapeInput, (string, object)>(_selctedInput, ("", null)) });
                    }
                    else if (_selctedInput is DoorWithWindowInputDTO)
                    {
                        var input = _selctedInput as DoorWithWindowInputDTO;
                        input.ReverseRightAndLeft();
                        UpdateInputs(new[] { new KeyValuePair<IShapeInput, (string, object)>(_selctedInput, ("", null)) });
                    }
                    else if (_selctedInput is CornerWindowInputDTO)
                    {
                        var input = _selctedInput as CornerWindowInputDTO;
                        input.ReverseRightAndLeft();
                        UpdateInputs(new[] { new KeyValuePair<IShapeInput, (string, object)>(_selctedInput, ("", null)) });
                    }
                    else if (_selctedInput is CornerBayWindowInputDTO)
                    {
                        var input = _selctedInput as CornerBayWindowInputDTO;
                        input.ReverseRightAndLeft();
                        UpdateInputs(new[] { new KeyValuePair<IShapeInput, (string, object)>(_selctedInput, ("", null)) });
                    }
                }
            }
        }
    }

    protected void PreviewShift_Key(int key)
    {
        // Same flip for key code 16, applied to Input during picking, followed by a property
        // window refresh. OnGetPointCancel detaches it.
        if (key == 16)
        {
            if (Input is SingleDoorInputDTO)
            {
                (Input as SingleDoorInputDTO).ReverseRightAndLeft();
                PropertyWindow.SetOrigins(new[] { Input as IPropertyWindow });
            }
            else if (Input is UnequalDoubleDoorInputDTO)
            {
                (Input as UnequalDoubleDoorInputDTO).ReverseRightAndLeft();
                PropertyWindow.SetOrigins(new[] { Input as IPropertyWindow });
            }
            else if (Input is DoorWithWindowInputDTO)
            {
                (Input as DoorWithWindowInputDTO).ReverseRightAndLeft();
                PropertyWindow.SetOrigins(new[] { Input as IPropertyWindow });
            }
            else if (Input is CornerWindowInputDTO)
            {
                (Input as CornerWindowInputDTO).ReverseRightAndLeft();
                PropertyWindow.SetOrigins(new[] { Input as IPropertyWindow });
            }
            else if (Input is CornerBayWindowInputDTO)
            {
                (Input as CornerBayWindowInputDTO).ReverseRightAndLeft();
                PropertyWindow.SetOrigins(new[] { Input as IPropertyWindow });
            }
        }
    }

    #endregion

    /// <summary>
    /// 设置当前点
    /// </summary>
    /// <param name="p"></param>
    public void SetCurrentPoint(Point3d p)
    {
        // Lets callers seed the point that FindWall and GetPlane use before calling Build.
        _currentPoint = p;
    }

    #region CAD

    /// <summary>
    /// Plain data holder for one opening: min and max corners, height, width, normal and label.
    /// </summary>
    protected class CADWallOpeningInputDTO
    {
        public Point3d MaxPoint { set; get; }
        public Point3d MinPoint { set; get; }

        public int Height { set; get; }
        public int Width { set; get; }

        public Vector3d Normal { set; get; }
        public string Label { set; get; }
    }

    /// <summary>
    /// Corner window variant of the same data, with separate widths for its two legs.
    /// </summary>
    protected class CADCornerWinInputDTO
    {
        public Point3d MaxPoint { set; get; }
        public Point3d MinPoint { set; get; }

        public int Height { set; get; }
        public int Width1 { set; get; }

        public Vector3d Normal { set; get; }
        public string Label { set; get; }

        public int Width2 { set; get; }
    }


    /// <summary>
    /// Bay window data adds a slab width to the basic opening fields.
    /// </summary>
    protected class CADBayWindowInputDTO : CADWallOpeningInputDTO
    {
        public int SlabWidth { set; get; }
    }


    /// <summary>
    /// 获取过梁高度
    /// </summary>
    /// <returns></returns>
    private int GetLintelHeight()
    {
        // Height by width band: up to 1000 gives 100, 1800 gives 200, 3000 gives 300, 5000 gives
        // 400 and 8300 gives 500. Width 2500 gives 300; above 8300 the result is 0 and ErrorMsg is
        // set.
        int result = 0;
        var inputDTO = Input as WallOpeningBaseInputDTO;
        if (inputDTO.Width <= 1000)
        {
            result = 100;
        }
        else if (inputDTO.Width <= 1800)
        {
            result = 200;
        }
        else if (inputDTO.Width <= 2400)
        {
            result = 300;
        }
        else if (inputDTO.Width <= 3000)
        {
            result = 300;
        }
        else if (inputDTO.Width <= 4000)
        {
            result = 400;
        }
        else if (inputDTO.Width <= 5000)
        {
            result = 400;
        }
        else if (inputDTO.Width <= 8300)
        {
            result = 500;
        }
        else
        {
            ErrorMsg = $"该洞口宽度下，无法确定过梁的高度";
            return result;
        }

        return result;
    }

    /// <summary>
    /// 获取过梁拓展宽度
    /// </summary>
    /// <returns></returns>
    private int GetLintelExtendWidth()
    {
        // The lintel extends 300 past each end of the opening.
        return 300;
    }

    /// <summary>
    /// 获取窗台高度
    /// </summary>
    /// <returns></returns>
    protected int GetCopingHeight()
    {
        // Openings up to 1000 wide get an 80-high coping; wider ones get 120.
        return (Input as WallOpeningBaseInputDTO).Width <= 1000 ? 80 : 120;
    }

    /// <summary>
    /// 获取过窗台拓展宽度
    /// </summary>
    /// <returns></returns>
    protected int GetCopingExtendWidth()
    {
        // The coping extends 250 past each end of the opening.
        return 250;
    }

    #endregion
}

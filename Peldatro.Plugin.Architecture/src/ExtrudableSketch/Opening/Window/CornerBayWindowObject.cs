/*
 * Builds a corner bay window at a wall corner and stores its geometry in the input DTO.
 * Build(IShapeInput) finds two walls of equal thickness that meet near the picked point and orders
 * them so the first turns counterclockwise into the second. It then takes the corner point and the
 * two leg directions from the wall borders and looks up the walls at each leg's far end. The
 * Generate* methods, GetPlane and AddPolyLineCurvePoints read these shared fields, so
 * Build(IShapeInput) must run before them. The lintel and accessory-slab helpers build dependent
 * DTOs from the cached curves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Room;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Serilog;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Window;

/// <summary>
///     角凸窗（左右的墙宽需一致）
/// </summary>
public class CornerBayWindowObject : WallOpeningBaseObject
{
    public override IShapeInput Input { get; set; } = new CornerBayWindowInputDTO();

    /// <summary>
    /// Set first by FindTwoIntersectingWalls, then replaced by the midpoint of the two shared
    /// border points. Every leg point is measured from it.
    /// </summary>
    private Point3d _cornerPoint = new();

    /// <summary>
    /// Far ends of the first matching border pair. Build searches around them for the walls that
    /// adjoin each leg.
    /// </summary>
    private Point3d _theOtherPoint1 = new();
    private Point3d _theOtherPoint2 = new();

    /// <summary>
    /// After Build orders the pair, the turn from the first wall to the second is counterclockwise
    /// in plan.
    /// </summary>
    private WallOutputDto _firstWall = null!;
    private WallOutputDto _secondWall = null!;

    /// <summary>
    /// Walls found at the far ends of the legs. Build nulls each one unless its leg spans exactly
    /// the available length, and that choice sets which branch AddPolyLineCurvePoints takes.
    /// </summary>
    private WallOutputDto? _leftWall;
    private WallOutputDto? _rightWall;

    /// <summary>
    /// Leg directions from the corner. They are unitized in Build before GetPlane or any Generate*
    /// method scales them by a width.
    /// </summary>
    private Vector3d _unitVect1;
    private Vector3d _unitVect2;

    /// <summary>
    /// L-shaped centre polyline through the two leg ends and the corner, rebuilt by each
    /// GenerateContour call.
    /// </summary>
    private Curve? _lintelBaseCurve;

    /// <summary>
    /// Separate copy of the slab outline, so the accessory slab can clone it without touching
    /// SlabContour.
    /// </summary>
    private Curve? _intactSlabContour;

    public override string EnglishName => nameof(PeldatroObjectType.CornerBayWindow);

    protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
    {
        base.OnCommandRun(doc, mode);
        // Removing the handler before adding it means repeated command runs still leave exactly
        // one subscription.
        Workspace.Instance.KeyEvent -= PreviewShift_Key;
        Workspace.Instance.KeyEvent += PreviewShift_Key;
    }

    public override void Build()
    {
        base.Build(Input);
        // The hint text and the preview geometry are only attached when the rebuild left no error
        // and the placement check passes.
        if (string.IsNullOrWhiteSpace(ErrorMsg) && IsPlacementValid())
        {
            ShowHitText();
            BindPreview((CornerBayWindowInputDTO)Input);
        }
    }

    public override void UpdateInputs(params KeyValuePair<IShapeInput, (string, object)>[] shapeInputs)
    {
        // Keeps the first non-null ErrorMsg across all inputs. A single failure logs it and stops
        // the commit for the whole batch.
        string? firstError = null;
        shapeInputs.ForEach(s =>
        {
            // 先重新计算输入信息里的构件
            base.Build(s.Key);
            firstError ??= ErrorMsg;
        });
        if (firstError is not null)
        {
            Log.Error(firstError);
            return;
        }

        // The commit is reached only after every input rebuilt without error.
        Workspace.Instance.CommitInputAsync([.. shapeInputs.Select(x => x.Key)], "add", "input");
    }

    public override void Build(IShapeInput input)
    {
        Input = input;
        // Resetting ErrorMsg first matters because each later check returns early and leaves its
        // own message as the result.
        ErrorMsg = null;
        base.Clear();

        if (input is CornerBayWindowInputDTO inputDTO)
        {
            inputDTO.FrameShape.Clear();

            // The smaller of the two leg widths, e.g. 1200 and 900 give 900. It is passed to the
            // corner search.
            var len = inputDTO.FirstWidth > inputDTO.SecondWidth ? inputDTO.SecondWidth : inputDTO.FirstWidth;
            // 编辑时更新旋转角度与平面图中的方向一致 id!=0代表修改，修改则根据墙角创建角窗，继承墙方向
            if (inputDTO.Id != 0)
            {
                // For a stored window, the corner is recovered from the saved contour instead of
                // the cursor. The segments at indices 1–2 and 4–5 are extended 5000 at both ends
                // and intersected.
                inputDTO.Contour.TryGetPolyline(out Polyline polyline);

                var line1 = new Line(polyline[1], polyline[2]);
                var line2 = new Line(polyline[4], polyline[5]);

                line1.Extend(5000, 5000);
                line2.Extend(5000, 5000);

                if (Intersection.LineLine(line1, line2, out var a, out var b, 0.1, true))
                {
                    _currentPoint = line1.PointAt(a);
                    // The recovered point is put back on the current floor's elevation.
                    _currentPoint.Z = Workspace.Instance.CurrentTypicalFloor.Elevation;
                }
            }

            // Fails when no wall pair is found or when the two walls' total widths differ, e.g.
            // 200 against 240.
            if (!FindTwoIntersectingWalls(_currentPoint, 500, len, ref _cornerPoint, ref _firstWall!,
                    ref _secondWall!) ||
                _firstWall.LeftWidth + _firstWall.RightWidth != _secondWall.LeftWidth + _secondWall.RightWidth)
            {
                ErrorMsg = "请注意，需要在靠近墙角，且墙宽相等位置放置角凸窗";
                return;
            }

            var startPoint1 = (_firstWall.BaseCurve.PointAtStart + _firstWall.BaseCurve.PointAtEnd) / 2;
            var startPoint2 = (_secondWall.BaseCurve.PointAtStart + _secondWall.BaseCurve.PointAtEnd) / 2;

            var zeroPoint = _cornerPoint; // 墙角点

            var unit1 = startPoint1 - zeroPoint;
            var unit2 = startPoint2 - zeroPoint;

            // A cross product parallel to +Z (1 rad tolerance) means the second wall lies
            // counterclockwise from the first. For example, unit1 along +X and unit2 along −Y give
            // −Z, so the walls are swapped.
            if (Vector3d.CrossProduct(unit1, unit2).IsParallelTo(Vector3d.ZAxis, 1) != 1)
            {
                // 方向不符时交换两面墙
                (_firstWall, _secondWall) = (_secondWall, _firstWall);
            }

            inputDTO.FirstWallId = _firstWall.Id;
            inputDTO.SecondWallId = _secondWall.Id;

            // The window thickness is the first wall's total width, which the check above made
            // equal to the second's.
            inputDTO.Thickness = _firstWall.LeftWidth + _firstWall.RightWidth;

            if (_firstWall is null || _secondWall is null)
            {
                ErrorMsg = $"请注意，{inputDTO.Name}依赖的墙体已被删除";
                return;
            }

            var pt1 = Vector3d.Zero;
            var pt2 = Vector3d.Zero;
            List<Point3d> intersectPts = [];

            var firstWallEdges = new List<Curve>([_firstWall.LeftBorder, _firstWall.RightBorder]);
            var secondWallEdges = new List<Curve>([_secondWall.LeftBorder, _secondWall.RightBorder]);

            // Compares endpoints of every border pair across the two walls within 1.0 and collects
            // each shared point. Only the first match sets the far ends and the pt1/pt2 leg
            // vectors.
            foreach (var curve1 in firstWallEdges)
            {
                foreach (var curve2 in secondWallEdges) // 先找到最近的两个点是哪两个点
                    if (curve1.PointAtStart.EpsilonEquals(curve2.PointAtStart, 1.0))
                    {
                        intersectPts.Add(curve1.PointAtStart); //收集交点

                        if (pt1 == Vector3d.Zero)
                        {
                            _theOtherPoint1 = curve1.PointAtEnd; //拿另一个点
                            _theOtherPoint2 = curve2.PointAtEnd; //拿另一个点
                            pt1 = _theOtherPoint1 - curve1.PointAtStart;
                            pt2 = _theOtherPoint2 - curve1.PointAtStart;
                        }
                    }
                    else if (curve1.PointAtStart.EpsilonEquals(curve2.PointAtEnd, 1.0))
                    {
                        intersectPts.Add(curve1.PointAtStart);

                        if (pt1 == Vector3d.Zero)
                        {
                            _theOtherPoint1 = curve1.PointAtEnd; //拿另一个点
                            _theOtherPoint2 = curve2.PointAtStart; //拿另一个点
                            pt1 = _theOtherPoint1 - curve1.PointAtStart;
                            pt2 = _theOtherPoint2 - curve1.PointAtStart;
                        }
                    }
                    else if (curve1.PointAtEnd.EpsilonEquals(curve2.PointAtStart, 1.0))
                    {
                        intersectPts.Add(curve1.PointAtEnd);

                        if (pt1 == Vector3d.Zero)
                        {
                            _theOtherPoint1 = curve1.PointAtStart; //拿另一个点
                            _theOtherPoint2 = curve2.PointAtEnd; //拿另一个点
                            pt1 = _theOtherPoint1 - curve1.PointAtEnd;
                            pt2 = _theOtherPoint2 - curve1.PointAtEnd;
                        }
                    }
                    else if (curve1.PointAtEnd.EpsilonEquals(curve2.PointAtEnd, 1.0))
                    {
                        intersectPts.Add(curve1.PointAtEnd);

                        if (pt1 == Vector3d.Zero)
                        {
                            _theOtherPoint1 = curve1.PointAtStart; //拿另一个点
                            _theOtherPoint2 = curve2.PointAtStart; //拿另一个点
                            pt1 = _theOtherPoint1 - curve1.PointAtEnd;
                            pt2 = _theOtherPoint2 - curve1.PointAtEnd;
                        }
                    }
            }

            // A clean L-junction yields two shared points, one where each pair of faces meets.
            if (intersectPts.Count != 2) //必须要取到2个点
            {
                ErrorMsg = "错误";
                return;
            }

            // Midpoint of the two shared points, e.g. (0,0) and (200,200) give (100,100), the
            // corner on the wall centre lines.
            _cornerPoint = (intersectPts[0] + intersectPts[1]) / 2; //墙角点

            pt1.Transform(Transform.Translation(_cornerPoint - intersectPts[0]));
            pt2.Transform(Transform.Translation(_cornerPoint - intersectPts[0]));
            _unitVect1 = pt1; // 已经转换到墙角处的向量
            _unitVect2 = pt2; // 已经转换到墙角处的向量

            WallOutputDto? wall040Dto = null;
            WallOutputDto? wall060Dto = null;
            var point = Point3d.Unset;
            _leftWall = null;
            _rightWall = null;

            // Of the two walls found near a far end, the one that is not the leg's own wall
            // becomes the adjoining wall. The second search reuses and overwrites the same two
            // variables.
            if (FindTwoIntersectingWalls(_theOtherPoint1, 500, 50, ref point, ref wall040Dto!, ref wall060Dto!))
            {
                if (wall040Dto!.Id != _firstWall!.Id)
                    _leftWall = wall040Dto;
                else
                    _leftWall = wall060Dto;
            }

            if (FindTwoIntersectingWalls(_theOtherPoint2, 500, 50, ref point, ref wall040Dto, ref wall060Dto))
            {
                if (wall040Dto!.Id != _secondWall!.Id)
                    _rightWall = wall040Dto;
                else
                    _rightWall = wall060Dto;
            }

            var firstXd = 0;
            var secondXd = 0;

            // firstXd is the half-width of the adjoining wall on the side facing leg 1. The
            // cross-product test picks LeftWidth or RightWidth, and the value stays 0 when there
            // is no adjoining wall.
            if (_leftWall?.BaseCurve is not null)
            {
                if (Vector3d.CrossProduct(_unitVect1, _leftWall.BaseCurve.PointAtEnd - _leftWall.BaseCurve.PointAtStart)
                        .IsParallelTo(Vector3d.ZAxis, 1) == 1)
                    firstXd = _leftWall.LeftWidth;
                else
                    firstXd = _leftWall.RightWidth;
            }

            if (_rightWall?.BaseCurve is not null)
            {
                if (Vector3d.CrossProduct(_unitVect2, _rightWall.BaseCurve.PointAtEnd - _rightWall.BaseCurve.PointAtStart)
                        .IsParallelTo(Vector3d.ZAxis, 1) == 1)
                    secondXd = _rightWall.LeftWidth;
                else
                    secondXd = _rightWall.RightWidth;
            }

            // Usable leg length is the mean of the two border lengths minus half the adjoining
            // half-width. For example, borders of 3000 and 2800 with firstXd 100 give (5800−100)/2
            // = 2850.
            var skt1XLen = (int)Math.Round((_firstWall.LeftBorder.GetLength() + _firstWall.RightBorder.GetLength() -
                                            firstXd) / 2, 0);
            // The vectors are unitized only here; the cross products above need direction alone.
            _unitVect1.Unitize();
            var skt2XLen = (int)Math.Round((_secondWall.LeftBorder.GetLength() + _secondWall.RightBorder.GetLength() -
                                            secondXd) / 2, 0);
            _unitVect2.Unitize();

            // GetPlane reads the unitized vectors and _cornerPoint, so it has to follow the
            // unitize calls.
            inputDTO.Plane = GetPlane();

            // With skt1XLen 2850 and EndsExtension 100: FirstWidth 2850 passes, 2700 passes
            // because 2850 ≥ 2800, and 2800 fails because 2850 < 2900.
            if (skt1XLen < inputDTO.FirstWidth + inputDTO.EndsExtension && skt1XLen != inputDTO.FirstWidth)
            {
                ErrorMsg = $"请注意，{inputDTO.Name}超出墙体1边界";
                return;
            }

            // Only a leg that spans exactly the usable length keeps its adjoining wall, which
            // later draws a side panel.
            if (skt1XLen != inputDTO.FirstWidth)
                _leftWall = null; //那么就无相应的围板

            if (skt2XLen < inputDTO.SecondWidth + inputDTO.EndsExtension && skt2XLen != inputDTO.SecondWidth)
            {
                ErrorMsg = $"请注意，{inputDTO.Name}超出墙体2边界";
                return;
            }

            if (skt2XLen != inputDTO.SecondWidth)
                _rightWall = null; //那么就无相应的围板

            if (string.IsNullOrWhiteSpace(ErrorMsg))
            {
                // GenerateContour must run before GenerateSlabContour, because it sets Contour and
                // the slab outline is closed from Contour.
                GenerateContour(inputDTO);
                GenerateBaseCurve(inputDTO);
                GenerateFrameShapes(inputDTO);
                GenerateSlabContour(inputDTO);

                ClearSillLines(inputDTO);
            }
        }
    }

    #region 重载函数

    protected override void GenerateContour(WallOpeningBaseInputDTO inputDTO)
    {
        if (inputDTO is CornerBayWindowInputDTO cornerBayWindowInputDTO)
        {
            var firPoint = _cornerPoint;
            // With the corner at (0,0), unit1 along +X and FirstWidth 1200, the leg end is
            // (1200,0).
            firPoint.Transform(Transform.Translation(_unitVect1 * cornerBayWindowInputDTO.FirstWidth));
            cornerBayWindowInputDTO.FirstMidCurve = new LineCurve(_cornerPoint, firPoint);

            var secPoint = _cornerPoint;
            secPoint.Transform(Transform.Translation(_unitVect2 * cornerBayWindowInputDTO.SecondWidth));
            cornerBayWindowInputDTO.SecondMidCurve = new LineCurve(_cornerPoint, secPoint);

            _lintelBaseCurve = new PolylineCurve([firPoint, _cornerPoint, secPoint]);

            // The L-shaped centre line becomes a band reaching half the thickness to either side.
            cornerBayWindowInputDTO.Contour = new PolylineCurve([firPoint, _cornerPoint, secPoint])
                .LineToContour(cornerBayWindowInputDTO.Plane, inputDTO.Thickness / 2, -inputDTO.Thickness / 2);
        }
    }

    protected override void GenerateBaseCurve(WallOpeningBaseInputDTO inputDTO)
    {
        var cornerBayWindowInputDTO = (CornerBayWindowInputDTO)inputDTO;

        // The base curve sits FrameWidth/2 outside the inner frame line, midway between the two
        // frame outlines.
        cornerBayWindowInputDTO.BaseCurve = new PolylineCurve(GetBaseCurvePoints(cornerBayWindowInputDTO));
    }

    protected override void GenerateFrameShapes(WallOpeningBaseInputDTO inputDTO)
    {
        if (inputDTO is not CornerBayWindowInputDTO cornerBayWindowInputDTO)
        {
            ErrorMsg = "错误";
            return;
        }

        cornerBayWindowInputDTO.FrameShape.Clear();

        List<Point3d> pts = [];
        // Inner frame outline. Legs run to FirstWidth/SecondWidth and reach
        // SlabWidth−EndsExtension outward, e.g. 600−100 = 500.
        AddPolyLineCurvePoints(pts, cornerBayWindowInputDTO,
            cornerBayWindowInputDTO.FirstWidth,
            cornerBayWindowInputDTO.SlabWidth - cornerBayWindowInputDTO.EndsExtension,
            cornerBayWindowInputDTO.SecondWidth,
            cornerBayWindowInputDTO.SlabWidth - cornerBayWindowInputDTO.EndsExtension,
            cornerBayWindowInputDTO.Width + 2 * cornerBayWindowInputDTO.EndsExtension);

        cornerBayWindowInputDTO.FrameShape.Add(new PolylineCurve(pts));

        pts.Clear();
        // Outer frame outline, with every distance larger by FrameWidth. With FrameWidth 60 it
        // reaches 560, and the base curve sits at 530.
        AddPolyLineCurvePoints(pts, cornerBayWindowInputDTO,
            cornerBayWindowInputDTO.FirstWidth + cornerBayWindowInputDTO.FrameWidth,
            cornerBayWindowInputDTO.SlabWidth - cornerBayWindowInputDTO.EndsExtension +
            cornerBayWindowInputDTO.FrameWidth,
            cornerBayWindowInputDTO.SecondWidth + cornerBayWindowInputDTO.FrameWidth,
            cornerBayWindowInputDTO.SlabWidth - cornerBayWindowInputDTO.EndsExtension +
            cornerBayWindowInputDTO.FrameWidth,
            cornerBayWindowInputDTO.Width + 2 * cornerBayWindowInputDTO.EndsExtension);

        cornerBayWindowInputDTO.FrameShape.Add(new PolylineCurve(pts));
    }

    /// <summary>
    /// Returns WorldXY if Input is not a corner bay window DTO.
    /// </summary>
    public Plane GetPlane()
    {
        if (Input is not CornerBayWindowInputDTO inputDto) return Plane.WorldXY;

        var len = inputDto.FirstWidth;
        var unit = _unitVect1;

        // The plane follows the longer leg; when the widths are equal, the first leg is used.
        if (inputDto.FirstWidth < inputDto.SecondWidth)
        {
            len = inputDto.SecondWidth;
            unit = _unitVect2;
        }

        var thatPoint = _cornerPoint;
        thatPoint.Transform(Transform.Translation(unit * len));

        var v = thatPoint - _cornerPoint;

        var unit2 = v;

        unit2.Rotate(Math.PI / 2, Vector3d.ZAxis);

        // The origin is at the midpoint of the chosen leg and X runs along it. Y is X rotated 90°
        // counterclockwise.
        var plane = new Plane((_cornerPoint + thatPoint) / 2, v, unit2);

        var tmpPt = (_cornerPoint + thatPoint) / 2;

        var v3 = SketchPlugin.FindToRoomVector(tmpPt, Workspace.Instance.CurrentTypicalFloor.Id, 500);
        v3.Unitize();
        // If the vector toward the room points against Y, the plane is turned 180° about Z so that
        // Y faces the room. A vector at right angles to Y, or a zero one, leaves the plane
        // unchanged.
        if (v3.IsParallelTo(plane.YAxis, PeldatroGeometryDoc.AngleTolerance) == -1) plane.Rotate(Math.PI, Vector3d.ZAxis);

        return plane;
    }

    protected override void ShowHitText()
    {
        // A world-aligned plane at the placement origin keeps the text unrotated, whichever way
        // the window plane turns.
        var plane = new Plane(((WallOpeningBaseInputDTO)Input).Plane.Origin, Vector3d.XAxis, Vector3d.YAxis);

        _getPointDrawEventArgs.Display.Draw3dText("shift左右翻转", Color.LightGray, plane, 100, null,
            false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
    }

    #endregion

    #region 私有方法

    /// <summary>
    ///     获取角凸窗轴线上的点
    /// </summary>
    /// <param name="inputDTO"></param>
    /// <returns></returns>
    private List<Point3d> GetBaseCurvePoints(CornerBayWindowInputDTO inputDTO)
    {
        // Distances are half a frame width past the inner frame outline, so this line runs between
        // the two frame shapes.
        List<Point3d> pts = [];
        AddPolyLineCurvePoints(pts, inputDTO,
            inputDTO.FirstWidth + inputDTO.FrameWidth / 2,
            inputDTO.SlabWidth - inputDTO.EndsExtension + inputDTO.FrameWidth / 2,
            inputDTO.SecondWidth + inputDTO.FrameWidth / 2,
            inputDTO.SlabWidth - inputDTO.EndsExtension + inputDTO.FrameWidth / 2,
            inputDTO.Width + 2 * inputDTO.EndsExtension);
        return pts;
    }

    protected override void GenerateSlabContour(WallOpeningBaseInputDTO inputDTO)
    {
        if (inputDTO is not CornerBayWindowInputDTO cornerBayWindowInputDTO)
        {
            ErrorMsg = "错误";
            return;
        }

        List<Point3d> pts = [];

        // The slab reaches EndsExtension past each leg end and the full SlabWidth outward. The
        // isSlab flag adds the wall-face points and closes the outline.
        AddPolyLineCurvePoints(pts, cornerBayWindowInputDTO,
            cornerBayWindowInputDTO.FirstWidth + cornerBayWindowInputDTO.EndsExtension,
            cornerBayWindowInputDTO.SlabWidth,
            cornerBayWindowInputDTO.SecondWidth + cornerBayWindowInputDTO.EndsExtension,
            cornerBayWindowInputDTO.SlabWidth,
            cornerBayWindowInputDTO.Width + 2 * cornerBayWindowInputDTO.EndsExtension, true);

        cornerBayWindowInputDTO.SlabContour = new PolylineCurve(pts);
        _intactSlabContour = new PolylineCurve(pts); //给围板备份
    }

    /// <summary>
    /// Called only from Build after a successful placement, so every DTO curve added here is
    /// already generated.
    /// </summary>
    private void BindPreview(CornerBayWindowInputDTO inputDTO)
    {
        _previewGeometries.Add(inputDTO.BaseCurve);
        _previewGeometries.Add(inputDTO.Contour);

        if (inputDTO.FrameShape.Count > 0) _previewGeometries.AddRange(inputDTO.FrameShape);

        _previewGeometries.Add(inputDTO.SlabContour);
    }

    /// <summary>
    /// Builds an open U-shaped outline around the corner. For the slab case it also closes the
    /// outline along the window contour. firstX/firstY and secondX/secondY are the distances along
    /// and away from each leg; len sets the length of the construction lines.
    /// </summary>
    private void AddPolyLineCurvePoints(List<Point3d> points, CornerBayWindowInputDTO inputDTO, int firstX, int firstY,
        int secondX,
        int secondY, int len, bool isSlab = false)
    {
        Curve? curve04 = null;
        Curve? curve06 = null;
        // adjust tracks the index just after leg 1's outer point. The corner intersection and leg
        // 2's outer point are inserted there.
        var adjust = -1;

        // Side-panel branch. Here the leg end is fixed at FirstWidth and firstX is not used.
        if (_leftWall is not null && _leftWall.LeftWidth + _leftWall.RightWidth > 100)
        {
            var firPoint = _cornerPoint;
            firPoint.Transform(Transform.Translation(_unitVect1 * inputDTO.FirstWidth));

            var unit1 = _unitVect1;
            // Rotating unit1 by −90° points away from leg 2. For example, unit1 = +X and unit2 =
            // +Y give −Y.
            unit1.Rotate(-Math.PI / 2, Vector3d.ZAxis);
            firPoint.Transform(Transform.Translation(unit1 * inputDTO.Thickness / 2.0));

            // The wall-face point is emitted here only for the slab case, because panelled frames
            // start directly at the outer point.
            if (isSlab)
            {
                points.Add(firPoint);
                adjust++;
            }

            firPoint.Transform(Transform.Translation(unit1 * firstY));
            points.Add(firPoint);
            var pointTemp = firPoint;
            unit1.Rotate(-Math.PI / 2, Vector3d.ZAxis);
            // The construction line runs along −unit1 for 2×len so that it crosses the matching
            // line from leg 2.
            pointTemp.Transform(Transform.Translation(2 * unit1 * len));
            curve04 = new LineCurve(firPoint, pointTemp);

            adjust++;
        }
        else
        {
            // Without a panel, both the wall-face point at firstX and the outer point are added,
            // and adjust becomes 1.
            var firPoint = _cornerPoint;
            firPoint.Transform(Transform.Translation(_unitVect1 * firstX));
            var unit = _unitVect1;
            unit.Rotate(-Math.PI / 2, Vector3d.ZAxis);
            firPoint.Transform(Transform.Translation(unit * inputDTO.Thickness / 2.0));

            points.Add(firPoint);

            var point = firPoint;
            point.Transform(Transform.Translation(unit * firstY));
            points.Add(point);

            var pointTemp = point;
            unit.Rotate(-Math.PI / 2, Vector3d.ZAxis);
            pointTemp.Transform(Transform.Translation(2 * unit * len));
            curve04 = new LineCurve(point, pointTemp);
            adjust = 1;
        }

        if (_rightWall is not null && _rightWall.LeftWidth + _rightWall.RightWidth > 100)
        {
            var secPoint = _cornerPoint;
            secPoint.Transform(Transform.Translation(_unitVect2 * inputDTO.SecondWidth));
            var unit = _unitVect2;
            // Rotating unit2 by +90° points away from leg 1, e.g. +Y gives −X.
            unit.Rotate(Math.PI / 2, Vector3d.ZAxis);
            secPoint.Transform(Transform.Translation(unit * inputDTO.Thickness / 2.0));

            if (isSlab)
            {
                points.Add(secPoint);
                adjust++;
            }

            secPoint.Transform(Transform.Translation(unit * secondY));

            // The slab case inserts the outer point before its face point, so the face point stays
            // last.
            if (!isSlab)
            {
                points.Add(secPoint);
                adjust++;
            }
            else
            {
                points.Insert(adjust, secPoint);
            }

            var point = secPoint;
            unit.Rotate(Math.PI / 2, Vector3d.ZAxis);
            point.Transform(Transform.Translation(2 * unit * len));
            curve06 = new LineCurve(secPoint, point);
        }
        else
        {
            var secPoint = _cornerPoint;
            secPoint.Transform(Transform.Translation(_unitVect2 * secondX));
            var unit = _unitVect2;
            unit.Rotate(Math.PI / 2, Vector3d.ZAxis);
            secPoint.Transform(Transform.Translation(unit * inputDTO.Thickness / 2.0));
            points.Add(secPoint);
            adjust++;
            var point = secPoint;
            point.Transform(Transform.Translation(unit * secondY));
            // Inserting the outer point before face2 keeps face2 as the last point.
            points.Insert(adjust, point);
            var pointTemp = point;
            unit.Rotate(Math.PI / 2, Vector3d.ZAxis);
            pointTemp.Transform(Transform.Translation(2 * unit * len));
            curve06 = new LineCurve(point, pointTemp);
        }

        // With unit1 = +X and unit2 = +Y, the two lines meet at (−(T/2+secondY), −(T/2+firstY))
        // relative to the corner, where T is the thickness.
        var evens =
            Intersection.CurveCurve(curve04, curve06, 1.0, 1.0).ToList();

        // Without panels the result is [face1, out1, corner, out2, face2]. With both panels and no
        // slab it is [out1, corner, out2]. If the lines do not intersect, no corner point is
        // added.
        if (evens.FirstOrDefault() is { IsPoint: true } even)
            points.Insert(adjust, even.PointA); // 插入两条边线的交点

        // Finds the longest contour edge parallel to each leg, then closes the outline through
        // their shared endpoint.
        if (isSlab && inputDTO.Contour is not null &&
            inputDTO.Contour.TryGetPolyline(out Polyline polyline))
        {
            Curve? curve70 = null;
            Curve? curve12 = null;

            //收集矢量
            var segments = polyline.GetSegments();
            foreach (var line in segments)
            {
                var result1 = line.Direction.IsParallelTo(_unitVect1, PeldatroGeometryDoc.AngleTolerance);
                if (result1 is 1 or -1)
                {
                    if (curve70 is null || curve70.GetLength() < line.Length)
                        curve70 = new LineCurve(line);
                }
                else
                {
                    var result2 = line.Direction.IsParallelTo(_unitVect2, PeldatroGeometryDoc.AngleTolerance);
                    if (result2 is 1 or -1)
                        if (curve12 is null || curve12.GetLength() < line.Length)
                            curve12 = new LineCurve(line);
                }
            }

            // If either edge is missing, the outline stays open, and
            // GenerateCornerBayWindowAccessorySlab later rejects it as not closed.
            if (curve70 is null || curve12 is null) return;

            // 取两条最长边的公共端点闭合轮廓
            if (curve70.PointAtStart.EpsilonEquals(curve12.PointAtStart, 1.0) ||
                curve70.PointAtStart.EpsilonEquals(curve12.PointAtEnd, 1.0))
            {
                // The shared endpoint is appended, then the first point is repeated to close the
                // polyline.
                points.Add(curve70.PointAtStart);
                points.Add(points[0]);
            }
            else if (curve70.PointAtEnd.EpsilonEquals(curve12.PointAtStart, 1.0) ||
                     curve70.PointAtEnd.EpsilonEquals(curve12.PointAtEnd, 1.0))
            {
                points.Add(curve70.PointAtEnd);
                points.Add(points[0]);
            }
        }
    }

    private void GenerateCornerBayWindowLintels(WallOpeningBaseInputDTO inputDTO)
    {
        if (inputDTO is CornerBayWindowInputDTO cornerBayWindowInputDto)
        {
            var inputData = new LintelInputDTO();

            // 更新
            if (cornerBayWindowInputDto.Id != 0)
            {
                // For a stored window, the existing lintel's input is reused by LintelId, so
                // editing updates it instead of creating a new one.
                if (Workspace.Instance.Shapes.OfType<LintelOutputDTO>().Where(x => x.Id == inputDTO.LintelId)
                        .FirstOrDefault()
                    is { } dto)
                    inputData = dto.GetShapeInput() as LintelInputDTO;
            }

            // Floor and building are always overwritten with the current workspace values.
            inputData.TypicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
            inputData.TypicalFloorName = Workspace.Instance.CurrentTypicalFloor.Name;
            inputData.BuildingId = Workspace.Instance.BuildingId;

            inputData.PolygonSectionName = "自定义多边形截面";
            inputData.Type = SectionType.Polygon;
            inputData.SectionTypeStr = SectionType.Polygon.ToName();

            if (_lintelBaseCurve is null)
            {
                ErrorMsg = "过梁构建失败";
            }
            else
            {
                // Lift is BottomHeight minus the plane origin's height above _currentPoint, e.g.
                // 600 − 0 = 600.
                var p1 = new Point3d(_cornerPoint);
                p1.Transform(Transform.Translation(inputDTO.Plane.XAxis * 5 + inputDTO.Plane.YAxis * 5 +
                                                   Vector3d.ZAxis *
                                                   (cornerBayWindowInputDto.BottomHeight - (inputDTO.Plane.Origin.Z -
                                                                                            _currentPoint.Z))));

                // Translates the cached field in place; the next GenerateContour call rebuilds it.
                _lintelBaseCurve.Translate(
                    Vector3d.ZAxis * (cornerBayWindowInputDto.BottomHeight - (inputDTO.Plane.Origin.Z -
                                                                              _currentPoint.Z)));
                _lintelBaseCurve.Offset(p1, Vector3d.ZAxis, 0.5 * cornerBayWindowInputDto.SlabWidth, 1,
                    CurveOffsetCornerStyle.Sharp);

                inputData.BaseCurve = _lintelBaseCurve.DeepClone();
            }

            // Profile with T = thickness, S = SlabWidth and B = BottomHeight. With T=200, S=600,
            // B=500 the points are (0,0), (400,0), (400,−100), (−200,−100), (−200,−500),
            // (−400,−500), (−400,0): a 100-deep top band with a T-wide drop under one end.
            var pt06Start = new Point3d(Plane.WorldXY.Origin); //原始点
            var pt06End = new Point3d(pt06Start);
            pt06End.Transform(Transform.Translation(Vector3d.XAxis *
                                                    ((inputDTO.Thickness + cornerBayWindowInputDto.SlabWidth) *
                                                     0.5))); //X轴方向移动靠近墙

            var pt04End = new Point3d(pt06End);
            pt04End.Transform(Transform.Translation(Vector3d.YAxis * -100)); //Y轴方向移动100

            var pt02End = new Point3d(pt04End);
            pt02End.Transform(
                Transform.Translation(-Vector3d.XAxis * cornerBayWindowInputDto.SlabWidth)); //X轴方向移动上面板宽

            var pt01End = new Point3d(pt02End);
            pt01End.Transform(
                Transform.Translation(-Vector3d.YAxis * (cornerBayWindowInputDto.BottomHeight - 100)));

            var pt11End = new Point3d(pt01End);
            pt11End.Transform(Transform.Translation(-Vector3d.XAxis * inputDTO.Thickness));

            var pt12End = new Point3d(pt11End);
            pt12End.Transform(Transform.Translation(Vector3d.YAxis * cornerBayWindowInputDto.BottomHeight));

            var newC = new Polyline([pt06Start, pt06End, pt04End, pt02End, pt01End, pt11End, pt12End, pt06Start]);
            // The start point lies on the top edge, so merging collinear segments can remove it.
            newC.MergeColinearSegments(0.01, true);
            var pureLintelCurve = newC.ToPolylineCurve();
            // Shifts the profile by −S/2 in X, e.g. 300 for S = 600.
            pureLintelCurve.Translate(-Vector3d.XAxis * cornerBayWindowInputDto.SlabWidth * 0.5);

            inputData.RodSection = new PolygonSectionDTO
            {
                BuildingId = Workspace.Instance.BuildingId,
                Profile = pureLintelCurve
            };

            inputDTO.LintelDTO = inputData;
        }
    }

    private void GenerateCornerBayWindowAccessorySlab(WallOpeningBaseInputDTO inputDTO)
    {
        if (inputDTO is CornerBayWindowInputDTO cornerBayWindowInputDto)
        {
            var slabInputDTO = new AccessorySlabInputDTO();

            // 更新
            if (cornerBayWindowInputDto.Id != 0)
                if (Workspace.Instance.Shapes.OfType<AccessorySlabOutputDTO>()
                        .Where(x => x.Id == inputDTO.AccessorySlabId)
                        .FirstOrDefault()
                    is { } dto)
                    slabInputDTO = dto.GetShapeInput() as AccessorySlabInputDTO;

            slabInputDTO.TypicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
            slabInputDTO.TypicalFloorName = Workspace.Instance.CurrentTypicalFloor.Name;
            slabInputDTO.BuildingId = Workspace.Instance.BuildingId;

            // A 100-thick slab placed above the window opening. For example, BottomHeight 600 and
            // Height 1500 give a BottomHeight of 2200.
            slabInputDTO.Height = 100;
            slabInputDTO.BottomHeight = cornerBayWindowInputDto.BottomHeight + cornerBayWindowInputDto.Height +
                                        slabInputDTO.Height;
            slabInputDTO.DisplayHeight = cornerBayWindowInputDto.BottomHeight + cornerBayWindowInputDto.Height +
                                         slabInputDTO.Height;

            // Requires the closed outline that AddPolyLineCurvePoints produces when its closing
            // step found the shared endpoint.
            if (_intactSlabContour is null || !_intactSlabContour.IsClosed)
            {
                ErrorMsg = "板构造失败";
            }
            else
            {
                // Working on a clone keeps the cached outline at its original height, so repeated
                // calls do not stack the lift.
                var intactSlabContourTemp = _intactSlabContour.DeepClone();

                // Lift is the window bottom relative to _currentPoint, plus the window height and
                // the slab thickness, e.g. 600 + 1500 + 100 = 2200.
                intactSlabContourTemp.Translate(Vector3d.ZAxis *
                                                (cornerBayWindowInputDto.BottomHeight -
                                                 (inputDTO.Plane.Origin.Z - _currentPoint.Z) +
                                                 cornerBayWindowInputDto.Height +
                                                 slabInputDTO.Height));

                slabInputDTO.Contour = intactSlabContourTemp;

                inputDTO.AccessorySlabDTO = slabInputDTO;
            }
        }
    }

    #endregion
}

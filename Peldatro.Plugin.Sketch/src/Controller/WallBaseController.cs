/*
 * Builds dimension lines for one wall in the sketch and turns a value typed for one of those lines
 * into workspace edits. AddAnnotationLines stores the wall's output shape in _output and appends
 * lines to AnnotateLines. It may add the wall's own axis, then offset copies of neighbouring
 * walls' touching borders at the A (start) and B (end) ends, and it records each line's position
 * in the index fields. GetNextAnnotationEditIndex cycles the selection. OnFinishInput either
 * resizes the wall when its own line is selected or moves it so the chosen neighbour border gets
 * the typed length. A move commits a translated copy of this wall and, where a neighbour covers
 * both sides of an end, a stretched copy of that neighbour, so AddAnnotationLines must run before
 * any edit.
 */
#region

using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace Peldatro.Plugin.Sketch.Controller;

public class WallBaseController : ControllerBase
{
    /// <summary>
    /// Output shape of the annotated wall, stored by AddAnnotationLines. Every move helper reads
    /// neighbour ids, borders and widths from it.
    /// </summary>
    private WallBaseOutputDto _output;
    /// <summary>
    /// Raw selection counter. It starts at -1 so the first GetNextAnnotationEditIndex call yields
    /// 0, and it is compared directly with the marked index fields below.
    /// </summary>
    private int _currentIndex = -1;
    /// <summary>
    /// Shapes to add and to remove in one commit, recreated at the start of every MoveWall call.
    /// </summary>
    private List<IShapeInput> _adds;
    private List<IShapeInput> _deletes;

    #region 户型标注

    /// <summary>
    /// Axis of the translated copy built by MoveSelf. GenerateExtendWalls intersects neighbour axes
    /// with it, so MoveSelf must run before MoveAdjacent.
    /// </summary>
    private Curve _movedCurve;
    /// <summary>
    /// Translation applied to this wall in the current move. MoveAdjacent compares each neighbour's
    /// direction against it.
    /// </summary>
    private Vector3d _moveVector;

    #region 标记的线的索引

    /// <summary>
    /// Positions in AnnotateLines of the lines added by each setter; -1 means that line was not
    /// added.
    /// </summary>
    private int _aLeftIndex = -1;
    private int _bLeftIndex = -1;
    private int _aRightIndex = -1;
    private int _bRightIndex = -1;
    private int _selfIndex = -1;

    #endregion

    #endregion

    #region 构造函数

    public WallBaseController(SketchBaseInputDto annotatedSketch) : base(annotatedSketch)
    {
    }

    #endregion

    #region 标注户型尺寸

    /// <summary>
    /// Each stage may stop early: when IsMove reports no movement, only the own-axis line (if any)
    /// is produced. Any exception is swallowed and leaves whatever lines were already appended.
    /// </summary>
    public override void AddAnnotationLines()
    {
        try
        {
            var baseCurve = (AnnotatedSketch as WallBaseInputDto).BaseCurve;

            #region 获取输出值

            var wallBaseInput = (WallBaseInputDto)AnnotatedSketch;
            // First throws when no shape in the workspace has this id; the catch below turns that
            // into an empty result.
            var output = Workspace.Instance.Shapes
                .First(x => x.Id == wallBaseInput.Id) as WallBaseOutputDto;
            _output = output;

            #endregion

            // Advanced only when a line is actually appended, so each stored index follows the
            // order in which this call added lines.
            var index = 0;

            #region 添加自己的标注线

            // The wall's full axis is offered for editing only while at least one of its ends is
            // not intersected.
            if (!output.IsAIntersected || !output.IsBIntersected)
            {
                var selfLine = new Line(baseCurve.PointAtStart, baseCurve.PointAtEnd);
                AnnotateLines.Add(selfLine);
                _selfIndex = index++;
            }

            #endregion

            #region 判断够不够添加标注

            // Neighbour lines are built only when IsMove returns true; the vector it returns is
            // not used here.
            if (!output.IsMove(out var moveVector))
            {
                return;
            }

            #endregion

            #region 获取相邻墙体

            // 获取相邻墙体
            var activeElement = Workspace.Instance.Shapes
                .FirstOrDefault(x => x.Id == AnnotatedSketch.Id);
            if (activeElement == null)
            {
                return;
            }

            var wallOutput = activeElement as WallBaseOutputDto;

            #endregion

            #region 添加A墙左右两侧标注线

            // 添加A线左右两侧
            // 此外获取偏移矩阵
            if (wallOutput.ALeftId != 0 && wallOutput.ALeftId == wallOutput.ARightId)
            {
                // The same wall touches both sides at the A end, so only one of its borders is
                // annotated. The neighbour's far end, found from the base curve's start point,
                // decides the side: a far end left of the axis selects the right-hand line,
                // otherwise the left-hand one.
                var wall = Workspace.Instance.Shapes.First(x => x.Id == wallOutput.ALeftId) as WallBaseOutputDto;
                GetAdjacentMoveVector(wall, wallOutput.BaseCurve.PointAtStart, out var farPoint);
                if (PointExtend.AtLeft(farPoint, wallOutput.BaseCurve))
                {
                    SetARightLine(wallOutput, ref index);
                }
                else
                {
                    SetALeftLine(wallOutput, ref index);
                }
            }
            else
            {
                // Different neighbours, or none, on each side: each nonzero id gets its own line,
                // and 0 means no neighbour.
                if (wallOutput.ALeftId != 0)
                {
                    SetALeftLine(wallOutput, ref index);
                }

                if (wallOutput.ARightId != 0)
                {
                    SetARightLine(wallOutput, ref index);
                }
            }

            #endregion

            #region 添加B墙左右两侧标注线

            // 添加B线左右两侧
            // 此外获取偏移矩阵
            if (wallOutput.BLeftId != 0 && wallOutput.BLeftId == wallOutput.BRightId)
            {
                // Same choice as at the A end, but matched from the base curve's end point.
                var wall = Workspace.Instance.Shapes.First(x => x.Id == wallOutput.BLeftId) as WallBaseOutputDto;
                GetAdjacentMoveVector(wall, wallOutput.BaseCurve.PointAtEnd, out var farPoint);
                if (PointExtend.AtLeft(farPoint, wallOutput.BaseCurve))
                {
                    SetBRightLine(wallOutput, ref index);
                }
                else
                {
                    SetBLeftLine(wallOutput, ref index);
                }
            }
            else
            {
                if (wallOutput.BLeftId != 0)
                {
                    SetBLeftLine(wallOutput, ref index);
                }

                if (wallOutput.BRightId != 0)
                {
                    SetBRightLine(wallOutput, ref index);
                }
            }

            #endregion
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// Annotates the left-side neighbour at the A end. It takes the neighbour border matched
    /// against the start of this wall's left border and adds it shifted by the neighbour's offset
    /// vector. Nothing is added, and index stays as it was, when the neighbour is missing or that
    /// border is parallel to this wall.
    /// </summary>
    private void SetALeftLine(WallBaseOutputDto wallOutput, ref int index)
    {
        // 这个踢脚线不是所在边
        // 得到踢脚线 方向向量方向 进行偏移
        var adjacentWall = Workspace.Instance.Shapes
            .FirstOrDefault(x => x.Id == wallOutput.ALeftId) as WallBaseOutputDto;

        var baseCurve = wallOutput.BaseCurve;
        if (adjacentWall != null)
        {
            // 获取延长线短的踢线角
            // 前提是该线不与吸附边平行
            var adjacentBorder = GetAdjacentBorder(adjacentWall, wallOutput.LeftBorder.PointAtStart, out var left);
            // IsParallelTo returns a nonzero result for both same and opposite directions, so a
            // parallel border is skipped in either orientation.
            var adjacentLine = new Line(adjacentBorder.PointAtStart, adjacentBorder.PointAtEnd);

            // 若该线平行于吸附边 则跳过
            if (adjacentLine.UnitTangent.IsParallelTo(baseCurve.TangentAtStart, PeldatroGeometryDoc.AngleTolerance) != 0)
            {
                return;
            }

            // 获取偏移向量 将该线偏移200
            AnnotateLines.Add(GetOffsetLine(adjacentLine, adjacentWall.OffsetVector(left)));

            _aLeftIndex = index++;
        }
    }

    /// <summary>
    /// Right-side counterpart of SetALeftLine at the A end, matched against the start of this
    /// wall's right border.
    /// </summary>
    private void SetARightLine(WallBaseOutputDto wallOutput, ref int index)
    {
        // 得到踢脚线 方向向量方向 进行偏移
        // 此外还需考虑谁先谁后
        // 是并行后面的去标踢角
        // 非并行挨着的墙体大的去标踢角
        var adjacentWall = Workspace.Instance.Shapes
            .FirstOrDefault(x => x.Id == wallOutput.ARightId) as WallBaseOutputDto;

        var baseCurve = wallOutput.BaseCurve;
        if (adjacentWall != null)
        {
            // 获取延长线短的踢线角
            // 前提是该线不与吸附边平行
            var adjacentBorder = GetAdjacentBorder(adjacentWall, wallOutput.RightBorder.PointAtStart, out var left);
            var adjacentLine = new Line(adjacentBorder.PointAtStart, adjacentBorder.PointAtEnd);

            // 若该线平行于吸附边 则跳过
            if (adjacentLine.UnitTangent.IsParallelTo(baseCurve.TangentAtStart, PeldatroGeometryDoc.AngleTolerance) != 0)
            {
                return;
            }

            // 获取偏移向量 将该线偏移200
            AnnotateLines.Add(GetOffsetLine(adjacentLine, adjacentWall.OffsetVector(left)));

            _aRightIndex = index++;
        }
    }

    private Line GetOffsetLine(Line line, Vector3d vector)
    {
        line.Transform(Transform.Translation(vector * 200));
        return line;
    }

    /// <summary>
    /// B-end counterpart of SetALeftLine, matching the neighbour border against the end point of
    /// this wall's left border.
    /// </summary>
    private void SetBLeftLine(WallBaseOutputDto wallOutput, ref int index)
    {
        // 得到踢脚线 方向向量方向 进行偏移
        var adjacentWall = Workspace.Instance.Shapes
            .FirstOrDefault(x => x.Id == wallOutput.BLeftId) as WallBaseOutputDto;
        var baseCurve = wallOutput.BaseCurve;
        if (adjacentWall != null)
        {
            var adjacentBorder = GetAdjacentBorder(adjacentWall, wallOutput.LeftBorder.PointAtEnd, out var left);

            var adjacentLine = new Line(adjacentBorder.PointAtStart, adjacentBorder.PointAtEnd);

            // 若该线平行于吸附边 则跳过
            if (adjacentLine.UnitTangent.IsParallelTo(baseCurve.TangentAtStart, PeldatroGeometryDoc.AngleTolerance) != 0)
            {
                return;
            }

            AnnotateLines.Add(GetOffsetLine(adjacentLine, adjacentWall.OffsetVector(left)));
            _bLeftIndex = index++;
        }
    }

    /// <summary>
    /// B-end, right-side counterpart, matched against the end point of this wall's right border.
    /// </summary>
    private void SetBRightLine(WallBaseOutputDto wallOutput, ref int index)
    {
        // 得到踢脚线 方向向量方向 进行偏移
        var adjacentWall = Workspace.Instance.Shapes
            .FirstOrDefault(x => x.Id == wallOutput.BRightId) as WallBaseOutputDto;
        var baseCurve = wallOutput.BaseCurve;
        if (adjacentWall != null)
        {
            var adjacentBorder = GetAdjacentBorder(adjacentWall, wallOutput.RightBorder.PointAtEnd, out var left);
            var adjacentLine = new Line(adjacentBorder.PointAtStart, adjacentBorder.PointAtEnd);

            // 若该线平行于吸附边 则跳过
            if (adjacentLine.UnitTangent.IsParallelTo(baseCurve.TangentAtStart, PeldatroGeometryDoc.AngleTolerance) != 0)
            {
                return;
            }

            AnnotateLines.Add(GetOffsetLine(adjacentLine, adjacentWall.OffsetVector(left)));
            _bRightIndex = index++;
        }
    }

    #endregion

    #region 修改或移动墙体

    public override void CancelAnnotation()
    {
    }

    /// <summary>
    /// Sets the raw counter; the next GetNextAnnotationEditIndex call returns idx + 1 modulo the
    /// line count.
    /// </summary>
    public override void SetCurrentAnnotationEditIndex(int idx)
    {
        _currentIndex = idx;
    }

    /// <summary>
    /// Pre-increments the stored counter and returns it modulo the line count. With 3 lines and a
    /// start of -1 the results are 0, 1, 2, 0, and so on. Only idx is reduced; the field keeps the
    /// growing value. With no lines it reports -1 and false.
    /// </summary>
    public override bool GetNextAnnotationEditIndex(out int idx)
    {
        try
        {
            if (AnnotateLines.Count == 0)
            {
                idx = -1;
                return false;
            }

            idx = ++_currentIndex % AnnotateLines.Count;
            return true;
        }
        catch (Exception)
        {
            idx = -1;
            return false;
        }
    }

    /// <summary>
    /// With the own-axis line selected, val becomes the wall's new length; otherwise it is the
    /// target length for the selected neighbour line. Exceptions, such as failed lookups, are
    /// swallowed.
    /// </summary>
    public override void OnFinishInput(int val)
    {
        try
        {
            var input = (WallBaseInputDto)AnnotatedSketch;
            if (_currentIndex == _selfIndex)
            {
                ChangeWall(input, val);
                return;
            }

            MoveWall(val);
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// Rebuilds the axis at length val along its start tangent and commits it as an addition paired
    /// with a clone for deletion. Values within 1 of the current length are ignored. With B not
    /// intersected the start stays fixed; otherwise the end stays fixed and the start moves.
    /// Example: length 3000 and val 2500 move the start 500 toward the end.
    /// </summary>
    private void ChangeWall(WallBaseInputDto input, int val)
    {
        var vector = new Vector3d();
        var length = input.BaseCurve.GetLength();

        var output = Workspace.Instance.Shapes
            .FirstOrDefault(x => x.Id == AnnotatedSketch.Id) as WallBaseOutputDto;
        if (output == null)
        {
            return;
        }

        if (!(Math.Abs(length - val) > 1))
        {
            return;
        }

        vector = input.BaseCurve.TangentAtStart;
        vector.Unitize();
        vector *= val;

        Line line;
        if (!output.IsBIntersected)
        {
            // Line(point, vector) spans exactly the scaled tangent, so the new end lies val units
            // from the start along the wall.
            line = new Line(input.BaseCurve.PointAtStart, vector);
        }
        else
        {
            var startPoint = input.BaseCurve.PointAtEnd - vector;
            line = new Line(startPoint, input.BaseCurve.PointAtEnd);
        }

        // This changes the sketch input itself. The clone taken next carries the new curve and the
        // existing Id; then the input's Id is set to 0 before it is committed as the added shape.
        input.BaseCurve = new LineCurve(line);
        var deleteWall = input.DeepClone();
        input.Id = 0;

        // The returned task is not awaited.
        Workspace.Instance.CommitAsync(input, deleteWall);
    }

    /// <summary>
    /// Runs a move in order: compute the translation, queue this wall's replacement, then check and
    /// queue neighbour stretches. The batch is committed only if MoveAdjacent returns true.
    /// </summary>
    private void MoveWall(int val)
    {
        // 这个val是新墙厚的值，所以要和现有的值比较而不是变化
        if (val < 0)
        {
            return;
        }

        // New lists on every call, so an earlier rejected attempt leaves nothing queued.
        _deletes = new List<IShapeInput>();
        _adds = new List<IShapeInput>();

        _moveVector = GetMoveVector(val);

        // The vector is zero when the counter matches none of the marked lines, or when val
        // already equals the rounded border length.
        if (_moveVector.Length == 0)
        {
            return;
        }

        MoveSelf(_moveVector);
        if (MoveAdjacent(_currentIndex, val))
        {
            Workspace.Instance.CommitAsync(_adds.ToArray(), _deletes.ToArray());
        }
    }

    /// <summary>
    /// Queues this wall as two clones of its input: one keeps the original Id for deletion, the
    /// other is translated by vector and given Id 0 for addition.
    /// </summary>
    private void MoveSelf(Vector3d vector)
    {
        // 得到偏移墙体 进行实际上的移动
        // 提交负数结果添加新图形 以及加载入临时边界
        var deleteWall = _output.GetShapeInput().DeepClone();
        var input = _output.GetShapeInput().DeepClone() as WallBaseInputDto;
        input.Id = 0;

        // 移动修改的墙
        input.BaseCurve.Transform(Transform.Translation(vector));
        _movedCurve = input.BaseCurve;

        _adds.Add(input);
        _deletes.Add(deleteWall);
    }

    /// <summary>
    /// For the selected neighbour line, takes the border chosen by GetAdjacentBorder and a unit
    /// vector along it pointing from the joint toward its far end. The distance is round(border
    /// length) - val. Example: border 1200 and val 800 give a move of 400 away from the joint. With
    /// val 0 the side width is added, so a width of 120 gives 1320. Unmatched indices return the
    /// zero vector.
    /// </summary>
    private Vector3d GetMoveVector(int val)
    {
        WallBaseOutputDto adjacentWall = null;
        var vector = new Vector3d();

        var adjacentLength = 0;
        // 考虑墙体移动的吸附变化
        if (_currentIndex == _aLeftIndex)
        {
            adjacentWall = Workspace.Instance.Shapes.First(x => x.Id == _output.ALeftId)
                as WallBaseOutputDto;
            var adjacentBorder = GetAdjacentBorder(adjacentWall, _output.LeftBorder.PointAtStart, out var left);
            vector = GetAdjacentMoveVector(adjacentWall, _output.LeftBorder.PointAtStart, out var farPoint);
            vector.Unitize();

            // Rounded to a whole number so it combines with the integer val.
            adjacentLength = (int)Math.Round(adjacentBorder.GetLength());

            // 调整长度
            // 是让更远点的得以偏移
            adjacentLength -= val;
            if (val == 0)
            {
                adjacentLength += _output.LeftWidth;
            }
        }

        // Same computation for the B-end left neighbour; unitizing after reading the length gives
        // the same result.
        if (_currentIndex == _bLeftIndex)
        {
            adjacentWall = Workspace.Instance.Shapes.First(x => x.Id == _output.BLeftId)
                as WallBaseOutputDto;
            var adjacentBorder = GetAdjacentBorder(adjacentWall, _output.LeftBorder.PointAtEnd, out var left);
            vector = GetAdjacentMoveVector(adjacentWall, _output.LeftBorder.PointAtEnd, out var farPoint);
            adjacentLength = (int)Math.Round(adjacentBorder.GetLength());

            // 调整长度
            // 是让更远点的得以偏移
            adjacentLength -= val;
            vector.Unitize();

            if (val == 0)
            {
                adjacentLength += _output.LeftWidth;
            }
        }

        // Same computation for the A-end right neighbour, adding RightWidth when val is 0.
        if (_currentIndex == _aRightIndex)
        {
            adjacentWall = Workspace.Instance.Shapes.First(x => x.Id == _output.ARightId)
                as WallBaseOutputDto;
            var adjacentBorder = GetAdjacentBorder(adjacentWall, _output.RightBorder.PointAtStart, out var left);
            vector = GetAdjacentMoveVector(adjacentWall, _output.RightBorder.PointAtStart, out var farPoint);

            adjacentLength = (int)Math.Round(adjacentBorder.GetLength());
            // 调整长度
            // 是让更远点的得以偏移
            adjacentLength -= val;
            vector.Unitize();
            if (val == 0)
            {
                adjacentLength += _output.RightWidth;
            }
        }

        // Same computation for the B-end right neighbour.
        if (_currentIndex == _bRightIndex)
        {
            adjacentWall = Workspace.Instance.Shapes.First(x => x.Id == _output.BRightId)
                as WallBaseOutputDto;
            var adjacentBorder = GetAdjacentBorder(adjacentWall, _output.RightBorder.PointAtEnd, out var left);
            vector = GetAdjacentMoveVector(adjacentWall, _output.RightBorder.PointAtEnd, out var farPoint);
            adjacentLength = (int)Math.Round(adjacentBorder.GetLength());

            // 调整长度
            // 是让更远点的得以偏移
            adjacentLength -= val;
            vector.Unitize();

            if (val == 0)
            {
                adjacentLength += _output.RightWidth;
            }
        }

        // A negative distance, when val is longer than the border, moves the wall toward the joint
        // instead.
        return vector * adjacentLength;
    }

    /// <summary>
    /// Collects the neighbour of the edited line plus the neighbour at the opposite corner of the
    /// other end (A-left with B-right, A-right with B-left). Each tuple holds the wall, its unit
    /// direction away from the joint, its far point, the matched border, this wall's side width,
    /// whether it sits at the A end, and whether it is on the left. Returns false, and so blocks
    /// the commit, when any neighbour fails the length check.
    /// </summary>
    private bool MoveAdjacent(int index, int val)
    {
        var walls = new List<(WallBaseOutputDto, Vector3d, Point3d, Curve, int, bool, bool)>();
        if (index == _aLeftIndex)
        {
            // A线的右边是ARight 增加长度 方向向右
            var wall = GetALeftAdjacent();
            walls.Add(wall);

            // 若B端与该有关的话
            // 扣除一厚度
            if (_output.BRightId != 0)
            {
                wall = GetBRightAdjacent();
                walls.Add(wall);
            }
        }

        if (index == _bLeftIndex)
        {
            var wall = GetBLeftAdjacent();
            walls.Add(wall);

            // 若A端与该有关的话
            // 扣除一厚度
            if (_output.ARightId != 0)
            {
                wall = GetARightAdjacent();
                walls.Add(wall);
            }
        }

        if (index == _aRightIndex)
        {
            // A线的右边是ARight 扣除长度 方向向左
            var wall = GetARightAdjacent();
            walls.Add(wall);

            // 若B端与该有关的话
            // 增加一厚度
            if (_output.BLeftId != 0)
            {
                wall = GetBLeftAdjacent();
                walls.Add(wall);
            }
        }

        if (index == _bRightIndex)
        {
            var wall = GetBRightAdjacent();
            walls.Add(wall);

            // 若A端与该有关的话
            // 增加一厚度
            if (_output.ALeftId != 0)
            {
                wall = GetALeftAdjacent();
                walls.Add(wall);
            }
        }

        foreach (var (adjacentWall, adjacentVector, adjacentFarPoint, adjacentBorder, sideWidth, isA, isLeft) in walls)
        {
            if (adjacentWall == null)
            {
                continue;
            }

            // Lengths are rounded so they compare with the integer val. width is the neighbour's
            // full thickness, while sideWidth is this wall's own side width.
            var adjacentLength = (int)Math.Round(adjacentBorder.GetLength());
            var length = (int)Math.Round(adjacentWall.BaseCurve.GetLength());
            var width = adjacentWall.LeftWidth + adjacentWall.RightWidth;

            // 计算合适扣除值
            // 假若变化值大于长度的话
            // 就不使用变更值了
            var adjuestedLength = length - (adjacentLength - val);

            // 值有效
            if (adjacentLength != val)
            {
                // Only reached when the border length differs from val. Rejects val strictly
                // between 0 and width - sideWidth, any negative val, and an adjusted length in
                // that same open range. Example: width 240 and side width 120 give a limit of 120,
                // so val 100 fails while 0 or 150 pass. Length 3000, border 1200 and val 800 give
                // an adjusted length of 2600, which passes.
                if ((val < width - sideWidth && val > 0) || val < 0
                    || (adjuestedLength < width - sideWidth && adjuestedLength > 0))
                {
                    Log.Error("值无效");
                    return false;
                }

                // 与自己的变动方向平行
                if (_moveVector.IsParallelTo(adjacentVector, PeldatroGeometryDoc.AngleTolerance) == -1)
                {
                    // 当前A B端有投缘
                    // 则要与AB端的吸附矩阵也发生相同变化 再生成增添
                    if ((isA && _output.ALeftId == _output.ARightId)
                        || (!isA && _output.BLeftId == _output.BRightId))
                    {
                        // 该墙要进行左右变化
                        // A端 向左为右 向右为左
                        // B端 向左为左 向右为右
                        var extendVal = val;
                        // Reached only when this wall's move runs opposite to the neighbour's
                        // away-from-joint direction (IsParallelTo gives -1 for antiparallel) and
                        // the same wall is both left and right neighbour at that end. This wall's
                        // thickness on the matching side is added to val, e.g. val 800 with side
                        // width 120 gives 920.
                        if (isLeft)
                        {
                            extendVal += _output.LeftWidth;
                        }
                        else
                        {
                            extendVal += _output.RightWidth;
                        }

                        // Appended to the batch; MoveWall commits them only after every tuple has
                        // passed the check.
                        var (addWalls, deleteWalls) = GenerateExtendWalls(adjacentVector, extendVal, adjacentWall, adjacentFarPoint);
                        _adds.AddRange(addWalls);
                        _deletes.AddRange(deleteWalls);
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Bundles the A-end left neighbour for MoveAdjacent. First throws when the id is absent, and
    /// OnFinishInput swallows that. The flags mark the A end and the left side.
    /// </summary>
    private (Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall.WallBaseOutputDto, Vector3d, Point3d, Curve, int, bool, bool)
        GetALeftAdjacent()
    {
        var wall = Workspace.Instance.Shapes.First(x => x.Id == _output.ALeftId) as WallBaseOutputDto;
        var border = GetAdjacentBorder(wall, _output.LeftBorder.PointAtStart, out var left);
        var vector = GetAdjacentMoveVector(wall, _output.LeftBorder.PointAtStart, out var farPoint);
        vector.Unitize();
        return (wall, vector, farPoint, border, _output.LeftWidth, true, true);
    }

    /// <summary>
    /// A-end right neighbour, flagged as A end and right side.
    /// </summary>
    private (Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall.WallBaseOutputDto, Vector3d, Point3d, Curve, int, bool, bool)
        GetARightAdjacent()
    {
        var wall = Workspace.Instance.Shapes.First(x => x.Id == _output.ARightId) as WallBaseOutputDto;
        var border = GetAdjacentBorder(wall, _output.RightBorder.PointAtStart, out var left);
        var vector = GetAdjacentMoveVector(wall, _output.RightBorder.PointAtStart, out var farPoint);
        vector.Unitize();
        return (wall, vector, farPoint, border, _output.RightWidth, true, false);
    }

    /// <summary>
    /// B-end left neighbour, flagged as B end and left side.
    /// </summary>
    private (Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall.WallBaseOutputDto, Vector3d, Point3d, Curve, int, bool, bool) GetBLeftAdjacent()
    {
        var wall = Workspace.Instance.Shapes.First(x => x.Id == _output.BLeftId) as WallBaseOutputDto;
        var border = GetAdjacentBorder(wall, _output.LeftBorder.PointAtEnd, out var left);
        var vector = GetAdjacentMoveVector(wall, _output.LeftBorder.PointAtEnd, out var farPoint);
        vector.Unitize();
        return (wall, vector, farPoint, border, _output.LeftWidth, false, true);
    }

    /// <summary>
    /// B-end right neighbour, flagged as B end and right side.
    /// </summary>
    private (Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall.WallBaseOutputDto, Vector3d, Point3d, Curve, int, bool, bool)
        GetBRightAdjacent()
    {
        var wall = Workspace.Instance.Shapes.First(x => x.Id == _output.BRightId) as WallBaseOutputDto;
        var border = GetAdjacentBorder(wall, _output.RightBorder.PointAtEnd, out var left);
        var vector = GetAdjacentMoveVector(wall, _output.RightBorder.PointAtEnd, out var farPoint);
        vector.Unitize();
        return (wall, vector, farPoint, border, _output.RightWidth, false, false);
    }

    /// <summary>
    /// Checks both ends of the neighbour's left border, then of its right border, for one within
    /// 1.0 of adjacentPoint in each coordinate. It returns that border's tangent oriented from the
    /// matching end toward the other end, and that other end as farPoint. Example: a straight left
    /// border from (0,0,0) to (0,1000,0) matched at (0,1000,0) gives farPoint (0,0,0) and direction
    /// (0,-1,0). With no match it returns the zero vector and the origin.
    /// </summary>
    private Vector3d GetAdjacentMoveVector(WallBaseOutputDto adjacentWall, Point3d adjacentPoint, out Point3d farPoint)
    {
        if (adjacentWall.LeftBorder.PointAtStart.EpsilonEquals(adjacentPoint, 1.0))
        {
            farPoint = adjacentWall.LeftBorder.PointAtEnd;

            return adjacentWall.LeftBorder.TangentAtStart;
        }

        if (adjacentWall.LeftBorder.PointAtEnd.EpsilonEquals(adjacentPoint, 1.0))
        {
            farPoint = adjacentWall.LeftBorder.PointAtStart;

            return -adjacentWall.LeftBorder.TangentAtStart;
        }

        if (adjacentWall.RightBorder.PointAtStart.EpsilonEquals(adjacentPoint, 1.0))
        {
            farPoint = adjacentWall.RightBorder.PointAtEnd;

            return adjacentWall.RightBorder.TangentAtStart;
        }

        if (adjacentWall.RightBorder.PointAtEnd.EpsilonEquals(adjacentPoint, 1.0))
        {
            farPoint = adjacentWall.RightBorder.PointAtStart;

            return -adjacentWall.RightBorder.TangentAtStart;
        }

        farPoint = new Point3d();
        return new Vector3d();
    }

    /// <summary>
    /// Starts at the point on the neighbour's axis nearest farPoint and runs a line of length val
    /// back toward the joint (-vector). That line is intersected with the moved axis; both are
    /// treated as infinite, so the new end is where the two axes cross and val only scales the
    /// parameter dist. The neighbour comes back as a delete clone plus an added clone with the new
    /// axis.
    /// </summary>
    private (List<IShapeInput>, List<IShapeInput>) GenerateExtendWalls(Vector3d vector, int val, WallBaseOutputDto adjacentWall, Point3d farPoint)
    {
        var deleteAdjacent = new List<IShapeInput>();
        var adds = new List<IShapeInput>();
        adjacentWall.BaseCurve.ClosestPoint(farPoint, out var farParameter);
        var ray = new Line(adjacentWall.BaseCurve.PointAt(farParameter), -vector, val);
        Intersection.LineLine(ray, new Line(_movedCurve.PointAtStart, _movedCurve.PointAtEnd),
            out var dist, out _, 1.0, false);

        var adjacentCurve = new LineCurve(adjacentWall.BaseCurve.PointAt(farParameter), ray.PointAt(dist));

        // 添加延长线、删除之前的墙以及生成新墙
        var deleteWall = adjacentWall.GetShapeInput().DeepClone();
        deleteAdjacent.Add(deleteWall);

        var newWall = adjacentWall.GetShapeInput().DeepClone() as WallBaseInputDto;
        newWall.BaseCurve = adjacentCurve;
        adds.Add(newWall);
        // The clone was listed before its Id is cleared; it is a reference type, so the listed
        // object also gets Id 0.
        newWall.Id = 0;

        return (adds, deleteAdjacent);
    }

    /// <summary>
    /// Returns the left border when either of its ends lies within 1.0 of adjacentPoint; in every
    /// other case it returns the right border without checking it. left reports which border was
    /// chosen.
    /// </summary>
    private Curve GetAdjacentBorder(WallBaseOutputDto adjacentWall, Point3d adjacentPoint, out bool left)
    {
        if (adjacentWall.LeftBorder.PointAtStart.EpsilonEquals(adjacentPoint, 1.0)
            || adjacentWall.LeftBorder.PointAtEnd.EpsilonEquals(adjacentPoint, 1.0))
        {
            left = true;
            return adjacentWall.LeftBorder;
        }

        left = false;
        return adjacentWall.RightBorder;
    }

    #endregion
}

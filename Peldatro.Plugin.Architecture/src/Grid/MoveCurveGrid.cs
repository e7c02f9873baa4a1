/*
 * Moves one interior axis of an orthogonal grid and rewrites the input's spacing groups. Status
 * drives two phases. In WaitToChoose, hovering highlights an interior curve of _choosedCurve
 * within 100 units, and a click stores its index in _serialNumber. In WaitToSet, each mouse move
 * finds the chosen axis's two neighbours, checks that the cursor lies between them, previews
 * dimensions and the moved axis, and records _realPoint and _isValid. The next click ends picking
 * and, if the preview was valid, rebuilds the spacings and commits the input; IsShowHorizontalTab
 * picks the plane axis for all side tests and shifts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input.Custom;
using System.Drawing;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid;

public class MoveCurveGrid : ChangedGridBase
{
    private int _serialNumber = -1;      // 要移动的轴网位置
    private Point3d _realPoint;     // 移动轴网到此位置
    /// <summary>
    /// Holds the result of the latest WaitToSet preview; the confirming click commits only when it
    /// is true, so a click at an invalid position changes nothing.
    /// </summary>
    private bool _isValid = false;

    public override string EnglishName => "MoveCurveGrid";

    public WaitStaus Status { get; set; }

    protected override void OnMouseMove(GetPointDrawEventArgs e)
    {
        switch (Status)
        {
            case WaitStaus.WaitToChoose:
                showWaitToChoose(e);
                break;
            case WaitStaus.WaitToSet:

                Curve curve = _choosedCurve[_serialNumber];
                e.Display.DrawCurve(curve, Color.Red);
                (var firstAdjacent, var secondAdjacent) = FindAdjacentAxes(curve.MidPoint());
                if (CheckLegalOperationWhenSet(e.CurrentPoint, firstAdjacent, secondAdjacent))
                {
                    _isValid = CreateDimensionsBetween(e, firstAdjacent, secondAdjacent);
                }
                else
                {
                    _isValid = false;
                }

                break;
        }
    }

    /// <summary>
    /// 查找相邻轴网
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    private (Curve, Curve) FindAdjacentAxes(Point3d point)
    {
        Curve firstAdjacent = null;
        Curve secondAdjacent = null;
        //划分轴网至关重要的量，
        var obj = Input as OrthogonalGridInputDTO;
        // The sign of the cross product's Z gives the side: with the X axis, Z > 0 means the point
        // lies on the +Y side of a curve's start; with the Y axis, Z < 0 means it lies on the +X
        // side.
        var vector = obj.IsShowHorizontalTab ? Plane.XAxis : Plane.YAxis;
        int i = 0;
        if (_serialNumber == 0)
        {
            i = 1;
        }
        // Each curve the point lies past becomes firstAdjacent in turn, so the last one wins, and
        // the first curve it does not pass ends the loop as the second neighbour. Example: with
        // axes at 0, 3000, 6000 and 9000 and index 2 chosen, indexes 0 and 1 pass, 2 is skipped
        // and 3 breaks, giving (3000, 9000).
        for (; i < _choosedCurve.Count; i++)
        {
            if (i != _serialNumber)
            {
                Curve curve = _choosedCurve[i];
                var p = curve.PointAtStart;
                var vec = point - p;
                if ((obj.IsShowHorizontalTab && Vector3d.CrossProduct(vector, vec).Z > 0)
                    || (!obj.IsShowHorizontalTab && Vector3d.CrossProduct(vector, vec).Z < 0))
                {
                    firstAdjacent = curve;
                    continue;
                }
                break;
            }
        }

        // When no curve stops the walk, the second neighbour stays null.
        if (i == _choosedCurve.Count)
        {
            return (firstAdjacent, secondAdjacent);
        }

        return (firstAdjacent, _choosedCurve[i]);
    }

    /// <summary>
    /// 划分绘制轴网
    /// </summary>
    /// <param name="e"></param>
    private void showWaitToChoose(GetPointDrawEventArgs e)
    {
        Point3d point = new Point3d(e.CurrentPoint);
        point.Z = 0;
        if (_choosedCurve.Count > 0)
        {
            // Only indexes 1 to Count - 2 are tested, so the outermost axes can never be
            // highlighted or chosen.
            for (int i = 1; i < _choosedCurve.Count - 1; ++i)
            {
                // With a maximum distance of 100, ClosestPoint returns true only when the curve
                // lies within that distance of the cursor.
                if (_choosedCurve[i].ClosestPoint(point, out double t, 100))
                {
                    e.Display.DrawCurve(_choosedCurve[i], Color.Red);
                }
            }
        }
    }

    /// <summary>
    /// 大体计算位置，求距离，并做标注，并判断是否要做替换
    /// </summary>
    private bool CreateDimensionsBetween(GetPointDrawEventArgs e, Curve firstAdjacent, Curve secondAdjacent)
    {
        // 垂直方向划分轴网，距离是水平方向的距离
        Point3d currentPoint = new Point3d(e.CurrentPoint);
        currentPoint.Z = 0;
        // The first unchosen curve, shifted along vector by the cursor's distance from it, gives a
        // cross line at the cursor; its hits on the two neighbours bound the span to dimension.
        // The distance is unsigned, so the shift always goes toward +vector.
        Line tempLine = new Line(_notChoosedCurve[0].PointAtStart, _notChoosedCurve[0].PointAtEnd);
        double distance = tempLine.DistanceTo(currentPoint, false);
        Curve curve = _notChoosedCurve[0].DeepClone();
        //划分轴网至关重要的量，
        var obj = Input as OrthogonalGridInputDTO;
        var vector = obj.IsShowHorizontalTab ? Plane.XAxis : Plane.YAxis;
        curve.Transform(Transform.Translation(vector * distance));
        CurveIntersections intersections = Intersection.CurveCurve(firstAdjacent, curve, 1, 1);
        if (intersections.Count == 0)
        {
            return false;
        }

        var point1 = intersections[0].PointA;
        intersections = Intersection.CurveCurve(secondAdjacent, curve, 1, 1);
        if (intersections.Count == 0)
        {
            return false;
        }

        var point2 = intersections[0].PointA;
        var temp = new PolylineCurve(new List<Point3d> { point1, point2 });
        // selectedPoint is the point ClosestFiftyPoint returns on the span; splitting there yields
        // the two gaps on either side of the moved axis.
        var selectedPoint = temp.ClosestFiftyPoint(currentPoint);
        temp.ClosestPoint(selectedPoint, out double t);
        var lines = temp.Split(t);
        for (int i = 0; i < lines.Count(); ++i)
        {
            var line = lines[i];
            Point3d midPoint = line.MidPoint();
            var pointA = midPoint.MoveBy(line, -200);
            var pointB = midPoint.MoveBy(line, 200);
            e.Display.DrawArrow(new Line(pointA, line.PointAtStart), Color.Red, 0, 0.5);
            e.Display.DrawArrow(new Line(pointB, line.PointAtEnd), Color.Red, 0, 0.5);
            // Text height is the segment length capped at 300, so a 2400 segment gets height 300
            // and a 250 segment gets height 250.
            e.Display.Draw3dText(Math.Round(line.GetLength()).ToString(), Color.Red, new Plane(midPoint, Vector3d.XAxis, Vector3d.YAxis), line.GetLength() > 300 ? 300 : line.GetLength(), null, false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
        }

        tempLine = new Line(firstAdjacent.PointAtStart, firstAdjacent.PointAtEnd);
        distance = tempLine.DistanceTo(selectedPoint, false);
        curve = firstAdjacent.DeepClone();
        // A copy of firstAdjacent, shifted across by its distance to selectedPoint, previews where
        // the moved axis will land; ChangeSpacingGroup later measures from _realPoint.
        curve.Transform(Transform.Translation((obj.IsShowHorizontalTab ? Plane.YAxis : Plane.XAxis) * distance));
        e.Display.DrawCurve(curve, Color.Red);

        _realPoint = selectedPoint;
        return true;
    }

    /// <summary>
    /// 检查当前位置是否满足划分轴网的要求
    /// </summary>
    /// <param name="point"></param>
    /// <param name="firstAdjacent"></param>
    /// <param name="secondAdjacent"></param>
    /// <returns></returns>
    private bool CheckLegalOperationWhenSet(Point3d point, Curve firstAdjacent, Curve secondAdjacent)
    {
        point.Z = 0;
        var obj = Input as OrthogonalGridInputDTO;
        var vec = point - firstAdjacent.PointAtStart;
        var vec1 = point - secondAdjacent.PointAtStart;
        // These tests mirror FindAdjacentAxes: the point must lie past firstAdjacent and not past
        // secondAdjacent, so it sits strictly between them.
        if (obj.IsShowHorizontalTab)    //向上、向下的轴网，x轴坐标差应为正数，第二个轴网x轴坐标差为负数
        {
            if (Vector3d.CrossProduct(vec, Plane.XAxis).Z < 0
                && Vector3d.CrossProduct(vec1, Plane.XAxis).Z > 0)
            {
                return true;
            }
        }
        else
        {
            if (Vector3d.CrossProduct(vec, Plane.YAxis).Z > 0
                && Vector3d.CrossProduct(vec1, Plane.YAxis).Z < 0)
            {
                return true;
            }
        }
        return false;
    }

    protected override void OnGetPoint(Point3d point, out bool isSuccess)
    {
        base.OnGetPoint(point, out isSuccess);
        if (!isSuccess)
        {
            return;
        }

        Point3d tempPoint = new Point3d(point);
        tempPoint.Z = 0;
        if (Status == WaitStaus.WaitToChoose)
        {
            if (_choosedCurve.Count > 0)
            {
                for (int i = 1; i < _choosedCurve.Count - 1; ++i)
                {
                    if (_choosedCurve[i].ClosestPoint(tempPoint, out double t, 100))
                    {
                        _serialNumber = i;
                        Status = WaitStaus.WaitToSet;
                        break;
                    }
                }
            }
        }
        else if (Status == WaitStaus.WaitToSet)
        {
            // Picking stops on this click whether or not the move is committed.
            _stopGetPoint = true;
            if (_isValid && ChangeSpacingGroup())
            {
                (Input as OrthogonalGridInputDTO).TypicalFloorId = 0;
                (Input as OrthogonalGridInputDTO).TypicalFloorName = "";
                Workspace.Instance.CommitInputAsync(Input, "add", "input");
            }
        }
    }

    /// <summary>
    /// 将curve转换到正确的线组位置
    /// </summary>
    private bool ChangeSpacingGroup()
    {
        var obj = Input as OrthogonalGridInputDTO;
        List<(int, int)> spacingGroups = new List<(int, int)>();

        // Runs only for an index above zero; with -1 (nothing chosen) it returns false and leaves
        // the input unchanged.
        if (_serialNumber > 0)
        {
            var spacings = new List<int>();

            // spacings[i - 1] is the rounded distance from axis i - 1 to axis i, with the chosen
            // axis taken at _realPoint instead of its old place.
            for (int i = 1; i < _choosedCurve.Count; i++)
            {
                Line line1 = new Line(_choosedCurve[i - 1].PointAtStart, _choosedCurve[i - 1].PointAtEnd);
                if (i == _serialNumber)
                {
                    int length = (int)Math.Round(line1.DistanceTo(_realPoint, false));
                    spacings.Add(length);
                    continue;
                }
                else if (i == _serialNumber + 1)
                {
                    double length;
                    //重新计算一下第一根轴线到移动轴线位置的距离，因为当轴网间存在轴线组时，计算距离就会有误差
                    Curve line = _choosedCurve[0];
                    var temp = new Line(line.PointAtStart, line.PointAtEnd);
                    // Axis 0 is copied and shifted by its rounded distance to _realPoint, so the
                    // copy lies at the moved axis's new place; the next gap is measured from it,
                    // because curve i - 1 still sits at the old position.
                    var distance = (int)Math.Round(temp.DistanceTo(_realPoint, false));
                    temp.Transform(Transform.Translation((obj.IsShowHorizontalTab ? Plane.YAxis : Plane.XAxis) * distance));
                    length = temp.DistanceTo(_choosedCurve[i].PointAtStart, false);
                    spacings.Add((int)Math.Round(length));
                    continue;
                }
                else
                {
                    int length = (int)Math.Round(line1.DistanceTo(_choosedCurve[i].PointAtStart, false));
                    spacings.Add(length);
                    continue;
                }
            }

            int individualLength = spacings[0];
            // Encodes runs of equal spacings as (length, count) pairs; the count starts at 0
            // because the loop also counts the first element. Example: 3000, 3000, 2400, 3600,
            // 3600 gives (3000, 2), (2400, 1), (3600, 2).
            int individualGroup = 0;

            foreach (var l in spacings)
            {
                if (l != individualLength)
                {
                    spacingGroups.Add((individualLength, individualGroup));
                    individualLength = l;
                    individualGroup = 1;
                }
                else
                {
                    individualGroup++;
                }
            }

            // The last run is added only after the loop ends.
            spacingGroups.Add((individualLength, individualGroup));

            if (obj.IsShowHorizontalTab)
            {
                obj.HorizontalSpacingGroups = spacingGroups;
            }
            else
            {
                obj.VerticalSpacingGroups = spacingGroups;
            }

            return true;
        }

        return false;
    }
}

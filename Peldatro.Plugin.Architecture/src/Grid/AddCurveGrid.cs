/*
 * Previews and commits the insertion of one new axis into an orthogonal grid. While the mouse
 * moves, a point flattened to Z = 0 and lying in the allowed quadrant of the base point is placed
 * between two chosen axes, or beyond the last one. That point is passed through ClosestFiftyPoint,
 * dimensioned in red and stored in _realPoint, and _isValid records whether the preview succeeded.
 * On a pick, the stored point, not the clicked one, is measured from the grid's first line. That
 * distance is turned into a split of the horizontal or vertical spacing runs of (Value,
 * PointCount), which are written back into the input before it is committed.
 */
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid
{
    /// <summary>
    /// Adds only the new-axis logic to ChangedGridBase's picking; it reads _choosedCurve,
    /// _notChoosedCurve, Plane and Input from the base and sets _stopGetPoint once a point is
    /// accepted.
    /// </summary>
    public class AddCurveGrid : ChangedGridBase
    {
        /// <summary>
        /// Result of the last mouse move; OnGetPoint commits only when it is true, so a click made
        /// while the preview failed changes nothing.
        /// </summary>
        bool _isValid = false;
        /// <summary>
        /// Point chosen on the last successful preview; a failed move leaves its old value in
        /// place.
        /// </summary>
        Point3d _realPoint;

        public override string EnglishName => "AddCurveGrid";

        public override void Build()
        {
        }

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {

            // Z is cleared so the distances and cross products below work in the XY plane only.
            var mousePoint = new Point3d(e.CurrentPoint);
            mousePoint.Z = 0;
            // Points outside the allowed quadrant of the base point get no preview, and the
            // preview is marked invalid.
            if (!CheckLegalOperationWithAddCurve(mousePoint))
            {
                _isValid = false;
                return;
            }
            // The base handler runs only for legal points, because an illegal point returns before
            // reaching it.
            base.OnMouseMove(e);

            // When no chosen axis lies past the mouse, the second result is null and the point is
            // treated as beyond the grid's last axis.
            var (firstAdjacent, secondAdjacent) = FindAdjacentAxes(mousePoint);
            if (secondAdjacent is not null)
                _isValid = CreateDimensionsBetween(e, firstAdjacent, secondAdjacent);
            else
                _isValid = CreateDimensionsOutOfBoundary(e, firstAdjacent);
        }
        /// <summary>
        /// Moves a copy of the first unchosen curve to the mouse and cuts it with both adjacent
        /// axes; the segment between the cuts is split at jd and each piece is dimensioned.
        /// </summary>
        bool CreateDimensionsBetween(GetPointDrawEventArgs e, Curve firstAdjacent, Curve secondAdjacent)
        {
            var mousePoint = new Point3d(e.CurrentPoint);
            mousePoint.Z = 0;

            //获取轴网的参考线
            var refer = new Line(_notChoosedCurve[0].PointAtStart, _notChoosedCurve[0].PointAtEnd);
            //计算出鼠标点与参考线的投影距离
            var distance = refer.DistanceTo(mousePoint, false);
            //复制出用于参考的移动距离
            var referCurve = _notChoosedCurve[0].DeepClone();
            //判断是横向轴线还是纵向轴线
            var gridInput = (Input as OrthogonalGridInputDTO);
            // DistanceTo is unbounded and unsigned here, so the copy is always shifted along the
            // positive axis by the mouse's perpendicular distance.
            var direction = gridInput.IsShowHorizontalTab ? Plane.XAxis : Plane.YAxis;
            //计算出需要移动的距离
            referCurve.Transform(Transform.Translation((direction) * distance));
            //计算出与新的参考线与相邻线交点
            var ccx = Intersection.CurveCurve(firstAdjacent, referCurve, 1.0, 1.0);
            // Both intersections use 1.0 as tolerance and overlap tolerance; if the moved copy
            // misses either axis, nothing is drawn and false is returned.
            if (ccx.Count ==0)
            {
                return false;
            }
            var point1 = ccx[0].PointA;
            ccx = Intersection.CurveCurve(secondAdjacent, referCurve, 1.0, 1.0);
            if (ccx.Count == 0)
            {
                return false;
            }
            var point2 = ccx[0].PointA;

            var rc = new PolylineCurve(new List<Point3d> { point1, point2 });
            // jd, the point ClosestFiftyPoint returns for the mouse on this segment, replaces the
            // mouse from here on and becomes _realPoint.
            var jd = rc.ClosestFiftyPoint(mousePoint);

            rc.ClosestPoint(jd, out double t);

            // Splitting at jd's parameter gives the piece from the first axis to jd and the piece
            // from jd to the second axis; a null result ends the preview.
            var curves = rc.Split(t);
            if (curves == null)
            {
                return false;
            }

            // Each piece gets arrows from the points MoveBy gives at -200 and 200 around its
            // midpoint out to its ends, plus its rounded length as text whose height is the length
            // capped at 300, so a 240 piece gets 240-high text and an 1800 piece gets 300.
            for (int i = 0; i < curves.Count(); i++)
            {
                var curve = curves[i];
                var mid = curve.MidPoint();
                var nPoint = mid.MoveBy(curve, -200);
                var mPoint = mid.MoveBy(curve, 200);

                e.Display.DrawArrow(new Line(nPoint, curve.PointAtStart), Color.Red, 0, 0.5);
                e.Display.DrawArrow(new Line(mPoint, curve.PointAtEnd), Color.Red, 0, 0.5);
                e.Display.Draw3dText(Math.Round(curve.GetLength()).ToString(), Color.Red, new Plane(mid, Vector3d.XAxis, Vector3d.YAxis), curve.GetLength() > 300 ? 300 : curve.GetLength(), null, false, false, Rhino.DocObjects.TextHorizontalAlignment.Center, Rhino.DocObjects.TextVerticalAlignment.Middle);
            }
            // A copy of the first adjacent axis, shifted across by jd's distance from it, is drawn
            // as the new axis.
            refer = new Line(firstAdjacent.PointAtStart, firstAdjacent.PointAtEnd);
            //计算出鼠标点与参考线的投影距离
            distance = refer.DistanceTo(jd, false);
            //复制出用于参考的移动距离
            referCurve = firstAdjacent.DeepClone();
            //计算出需要移动的距离
            referCurve.Transform(Transform.Translation((gridInput.IsShowHorizontalTab ? Plane.YAxis : Plane.XAxis) * distance));
            e.Display.DrawCurve(referCurve, Color.Red);

            _realPoint = jd;
            return true;
        }
        /// <summary>
        /// Works like CreateDimensionsBetween when no axis lies beyond the mouse; only the first
        /// piece, from the last axis to jd, is dimensioned.
        /// </summary>
        bool CreateDimensionsOutOfBoundary(GetPointDrawEventArgs e, Curve firstAdjacent)
        {
            var mousePoint = new Point3d(e.CurrentPoint);
            mousePoint.Z = 0;

            //获取轴网的参考线
            var refer = new Line(_notChoosedCurve[0].PointAtStart, _notChoosedCurve[0].PointAtEnd);
            //计算出鼠标点与参考线的投影距离
            var distance = refer.DistanceTo(mousePoint, false);
            //复制出用于参考的移动距离
            var referCurve = _notChoosedCurve[0].DeepClone();
            //判断是横向轴线还是纵向轴线
            var gridInput = (Input as OrthogonalGridInputDTO);
            var direction = gridInput.IsShowHorizontalTab ? Plane.XAxis : Plane.YAxis;
            //计算出需要移动的距离
            referCurve.Transform(Transform.Translation((direction) * distance));
            //计算出与新的参考线与相邻线交点
            var ccx = Intersection.CurveCurve(firstAdjacent, referCurve, 1.0, 1.0);
            if (ccx.Count == 0)
            {
                return false;
            }
            var point1 = ccx[0].PointA;
            var point2 = point1.DeepClone();


            // The far end lies 10000 along the other plane axis, and a mouse farther out projects
            // onto that end, where t = 1.
            point2.Transform(Transform.Translation((gridInput.IsShowHorizontalTab ? Plane.YAxis : Plane.XAxis) * 10000));

            var rc = new PolylineCurve(new List<Point3d> { point1, point2 });
            var jd = rc.ClosestFiftyPoint(mousePoint);
            rc.ClosestPoint(jd, out double t);

            var curves = rc.Split(t);
            // A two-point PolylineCurve has domain 0 to 1, so t < 1 rejects jd at the far end;
            // curves[0] is then the piece from the axis to jd.
            if (curves != null && t < 1)
            {
                var currecurve = curves[0];
                var mid = currecurve.MidPoint();
                var nPoint = mid.MoveBy(currecurve, -200);
                var mPoint = mid.MoveBy(currecurve, 200);

                e.Display.DrawArrow(new Line(nPoint, currecurve.PointAtStart), Color.Red, 0, 0.5);
                e.Display.DrawArrow(new Line(mPoint, currecurve.PointAtEnd), Color.Red, 0, 0.5);
                e.Display.Draw3dText(Math.Round(currecurve.GetLength()).ToString(), Color.Red, new Plane(mid, Vector3d.XAxis, Vector3d.YAxis), currecurve.GetLength() > 300 ? 300 : currecurve.GetLength(), null, false, false, Rhino.DocObjects.TextHorizontalAlignment.Center, Rhino.DocObjects.TextVerticalAlignment.Middle);



                refer = new Line(firstAdjacent.PointAtStart, firstAdjacent.PointAtEnd);
                //计算出鼠标点与参考线的投影距离
                distance = refer.DistanceTo(jd, false);
                //复制出用于参考的移动距离
                referCurve = firstAdjacent.DeepClone();
                //计算出需要移动的距离
                referCurve.Transform(Transform.Translation((gridInput.IsShowHorizontalTab ? Plane.YAxis : Plane.XAxis) * distance));
                e.Display.DrawCurve(referCurve, Color.Red);
                _realPoint = jd;
                return true;
            }
            else
            {
                return false;
            }


        }
        /// <summary>
        /// Commits only when the base accepts the point, _realPoint is still legal, the last
        /// preview succeeded and the spacing groups changed; because &amp;&amp; short-circuits, the
        /// groups change only after the first two checks pass.
        /// </summary>
        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess) return;
            // Picking stops as soon as the base accepts a point, even if the commit conditions
            // below fail.
            _stopGetPoint = true;
            var input = Input as OrthogonalGridInputDTO;
            if (CheckLegalOperationWithAddCurve(_realPoint) && _isValid && ChangeSpacingGroup(input.IsShowHorizontalTab, Plane))
            {
                (Input as OrthogonalGridInputDTO).TypicalFloorId = 0;
                (Input as OrthogonalGridInputDTO).TypicalFloorName = "";
                // The typical floor is cleared before the commit, and CommitInputAsync is not
                // awaited.
                _ = Workspace.Instance.CommitInputAsync(Input);
            }
        }

        /// <summary>
        /// Splices the runs from TryUpdateSpacingGroup into the current direction's list: an index
        /// equal to the count appends them, and any other index replaces the single run at that
        /// index.
        /// </summary>
        bool ChangeSpacingGroup(bool isHorizontal, Plane plane)
        {
            var input = Input as OrthogonalGridInputDTO;
            var sourceGroup = isHorizontal ? input.HorizontalSpacingGroups : input.VerticalSpacingGroups;
            // The first line is placed in Plane (real is true), so its distance to _realPoint is
            // measured in the same frame as the preview.
            var (IsValid, index, newGroup) = TryUpdateSpacingGroup(isHorizontal, GetFirstLine(isHorizontal, true), plane);
            if (IsValid)
            {
                if (index == sourceGroup.Count)
                {
                    sourceGroup.AddRange(newGroup);
                }
                else
                {
                    // For example, runs [(3000,2),(6000,1)] with index 0 and new runs
                    // [(3000,1),(1000,1),(2000,1)] become [(3000,1),(1000,1),(2000,1),(6000,1)].
                    sourceGroup.RemoveAt(index);
                    sourceGroup.InsertRange(index, newGroup);
                }
                // The groups are a copy of the panel's list: the changed copy is set back.
                if (isHorizontal) input.HorizontalSpacingGroups = sourceGroup;
                else input.VerticalSpacingGroups = sourceGroup;
            }
            return IsValid;
        }
        (bool IsValid, int index, List<(int Value, int PointCount)>) TryUpdateSpacingGroup(bool isHorizontal, Line firstLine, Plane plane)
        {
            // Walks the runs one spacing at a time with a running total and splits the first
            // spacing whose end passes the rounded distance; the test is strict, so a distance
            // equal to a running total moves on to the next spacing.
            var input = Input as OrthogonalGridInputDTO;
            //计算鼠标点击点到参考线的距离（即到轴网的距离）
            var distance = (int)Math.Round(firstLine.DistanceTo(_realPoint, false));
            var spacingList = isHorizontal ? input!.HorizontalSpacingGroups : input!.VerticalSpacingGroups;
            //加轴网限制：辅助数据点必须在第一个轴线的右侧(下侧)
            if (CheckLegalOperationWithAddCurve(_realPoint))
            {
                int totalSpacing = 0;
                for (int i = 0; i < spacingList.Count; i++)
                {
                    var spacing = spacingList[i];

                    // For example, runs [(3000,2),(6000,1)] and distance 4000 give totals 3000,
                    // then 6000 > 4000 at j = 2, so that spacing is split with newValue 3000 -
                    // 2000 = 1000.
                    for (int j = 1; j <= spacing.PointCount; j++)
                    {
                        //轴网的XY间距分组实质上是线段分割的一个过程
                        totalSpacing += spacing.Value;
                        if (totalSpacing > distance)
                        {
                            //做分割
                            var newSpacingList = SplitSpacing(spacing, j, spacing.Value - (totalSpacing - distance));
                            return (true, i, newSpacingList);
                        }
                    }
                }
                // Past the last spacing, one run holding the leftover is appended; a total of
                // 12000 and a distance of 13500 give (1500, 1).
                return (true, spacingList.Count, new List<(int Value, int PointCount)>() { (distance - totalSpacing, 1) });
            }
            return (false, -1, null);
        }

        bool CheckLegalOperationWithAddCurve(Point3d point)
        {
            var input = Input as OrthogonalGridInputDTO;
            //加轴网限制：辅助数据点必须在第一个轴线的右侧(下侧)
            var vector = point - input.BasePoint;
            // With Plane aligned to world XY, v1.Z is minus the Y offset from BasePoint and v2.Z
            // is the X offset; offset (500, 300) gives -300 and 500 and passes, while (500, -300)
            // fails.
            var v1 = Vector3d.CrossProduct(vector, Plane.XAxis);
            var v2 = Vector3d.CrossProduct(vector, Plane.YAxis);
            return v1.Z < 0 && v2.Z > 0;
        }
        /// <summary>
        /// Splits the index-th spacing (1-based) of a run into newValue and value - newValue, keeps
        /// the run's total, and leaves the untouched spacings grouped around the split.
        /// </summary>
        List<(int, int)> SplitSpacing((int value, int pointCount) spacing, int index, int newValue)
        {
            var spacingList = new List<(int, int)>();
            // At either end of the run, the two new spacings sit beside one run of pointCount - 1
            // spacings, and a run of one yields only the two new spacings.
            if (index == 1 || index == spacing.pointCount)
            {
                var newSpacing1 = (newValue, 1);
                var newSpacing2 = (spacing.value - newValue, 1);
                spacingList.Add(newSpacing1);
                spacingList.Add(newSpacing2);
                if (spacing.pointCount > 1)
                {
                    var secondSpacing = (spacing.value, spacing.pointCount - 1);
                    if (index == 1)
                        spacingList.Add(secondSpacing);
                    else
                        spacingList.Insert(0, secondSpacing);

                }

            }
            else
            {
                // For example, (3000,4) split at index 2 with newValue 1000 gives (3000,1),
                // (1000,1), (2000,1), (3000,2).
                var spacing1 = (spacing.value, index - 1);
                var spacing2 = (newValue, 1);
                var spacing3 = (spacing.value - newValue, 1);
                var spacing4 = (spacing.value, spacing.pointCount - index);
                spacingList = new List<(int, int)>() { spacing1, spacing2, spacing3, spacing4 };
            }
            return spacingList;
        }
        /// <summary>
        /// 获取参考线
        /// </summary>
        /// <param name="isHorizontal"></param>
        /// <returns></returns>
        Line GetFirstLine(bool isHorizontal, bool real=false)
        {

            // The horizontal line at y = 0 spans the vertical runs' total plus the left and right
            // extensions, and the vertical line at x = 0 spans the horizontal runs' total plus the
            // bottom and top extensions; real moves the line from world XY into Plane.
            var input = Input as OrthogonalGridInputDTO;
            int distance = 0;

            //先计算点
            if (isHorizontal)
            {
                input!.VerticalSpacingGroups.ForEach(x =>
                {
                    for (int i = 0; i < x.PointCount; i++)
                    {
                        distance += x.Value;
                    }
                });

                var a2 = input.LeftExtendLength;
                var b2 = input.RightExtendLength;
                // For example, vertical runs [(3000,2)] with extensions of 500 each give a line
                // from (-500,0) to (6500,0).
                var line =new Line(new Point3d(-a2, 0, 0), new Point3d(distance + b2, 0, 0));
                if(real)line.Transform(Transform.PlaneToPlane(Plane.WorldXY, Plane));
                return line;
            }
            else
            {
                input!.HorizontalSpacingGroups.ForEach(x =>
                {
                    for (int i = 0; i < x.PointCount; i++)
                    {
                        distance += x.Value;
                    }
                });

                var a = input.BottomExtendLength;
                var b = input.TopExtendLength;
                var line = new Line(new Point3d(0, -a, 0), new Point3d(0, distance + b, 0));
                if(real)line.Transform(Transform.PlaneToPlane(Plane.WorldXY, Plane));
                return line;
            }

        }

        (Curve FirstAdjacentClosestCurve, Curve SecondAdjacentClosestCurve) FindAdjacentAxes(Point3d mousePoint)
        {
            // Walks _choosedCurve in order and keeps the last curve whose start the mouse has
            // passed (larger Y on the horizontal tab, larger X on the vertical tab, for world
            // axes); the first curve not passed becomes the second result and stops the loop.
            mousePoint.Z = 0;
            Curve FirstAdjacentClosestCurve = null;
            Curve SecondAdjacentClosestCurve = null;
            var input = Input as OrthogonalGridInputDTO;
            var direction = input.IsShowHorizontalTab ? Plane.XAxis : Plane.YAxis;
            int i = 0;
            for (i = 0; i < _choosedCurve.Count; i++)
            {
                var mCurve = _choosedCurve[i];
                var spoint = mCurve.PointAtStart;
                var m = mousePoint - spoint;
                // For example, on the vertical tab with starts at x = 0, 3000 and 6000 and the
                // mouse at x = 4000, the result is (curve at 3000, curve at 6000).
                if (input.IsShowHorizontalTab && Vector3d.CrossProduct(direction, m).Z > 0)
                {
                    FirstAdjacentClosestCurve = mCurve;
                }
                else if (!input.IsShowHorizontalTab && Vector3d.CrossProduct(direction, m).Z < 0)
                {
                    FirstAdjacentClosestCurve = mCurve;
                }
                else break;
            }
            // If every curve passes, the second result is null; if the first curve fails, the
            // first result stays null.
            if (i == _choosedCurve.Count) return (FirstAdjacentClosestCurve, SecondAdjacentClosestCurve);
            SecondAdjacentClosestCurve = _choosedCurve[i];
            return (FirstAdjacentClosestCurve, SecondAdjacentClosestCurve);
        }
    }

}

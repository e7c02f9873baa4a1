/*
 * Creates a bubble for each grid curve, then spreads apart bubbles whose circles would overlap.
 * Neighbours closer than one diameter are grouped into runs. Side shifts are applied to the run
 * ends first. The runs are then regrouped and alternate members get up shifts. The list order of
 * the curves decides which bubbles count as neighbours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Peldatro.Geometry.Annotation;

public class GridBubbleManager
{
    /// <summary>
    /// Shared state set by CreateGridBubbles and read by OptimizeBySideShift, so the optimizers are
    /// only valid after that call.
    /// </summary>
    private static int _scale;
    /// <summary>
    /// Used as circleDiameter after scaling. At scale 100 it is 800, matching the bubble radius of
    /// 4·Scale.
    /// </summary>
    private const double Radius = 800d;

    /// <summary>
    /// gridNumber is indexed in parallel with gridCurves and needs at least as many entries.
    /// isStart picks which curve end gets the bubble.
    /// </summary>
    public static List<GridBubble> CreateGridBubbles(List<Curve> gridCurves, bool isStart, List<string> gridNumber,
        string[] parentLayers, SegmentTable.SegmentStyle segmentStyle, int dimensionStacksCount, int scale, Plane plane)
    {
        var gridBubbles = new List<GridBubble>();
        _scale = scale;

        for (var i = 0; i < gridCurves.Count; i++)
        {
            var tip = isStart ? gridCurves[i].PointAtStart : gridCurves[i].PointAtEnd;
            var gridBubble = new GridBubble(gridCurves[i], tip, gridNumber[i], scale, parentLayers, segmentStyle,
                dimensionStacksCount, plane);
            gridBubbles.Add(gridBubble);
        }

        OptimizeBySideShift(gridBubbles);
        OptimizeByUpShift(gridBubbles);
        return gridBubbles;
    }

    /// <summary>
    /// 对侧向错位位置进行整体优化
    /// </summary>
    private static void OptimizeBySideShift(List<GridBubble> gridBubbles)
    {
        var gridGroup = GroupByIntersection(gridBubbles);
        gridGroup.RemoveAll(o => o.Count == 1);

        var scale = _scale / 100.0;
        var circleDiameter = (int)(Radius * scale);
        
        foreach (var bubbles in gridGroup)
        {
            // Groups are consecutive runs of the list, so the first and last indices bound the
            // run.
            var startIndex = gridBubbles.IndexOf(bubbles.First());
            var endIndex = gridBubbles.IndexOf(bubbles.Last());
            if (startIndex == -1 || endIndex == -1)
            {
                throw new Exception("有交错关系的标注寻找出错");
            }

            //处理起始轴线标注
            double distanceBefore = -1;
            // At either end of the list there is no neighbour, so the distance defaults to 4
            // diameters and counts as free room.
            if (startIndex == 0)
            {
                distanceBefore = 4 * circleDiameter;
            }
            else
            {
                var current = gridBubbles[startIndex].Bubble.Center;
                var before = gridBubbles[startIndex - 1].Bubble.Center;
                distanceBefore = current.DistanceTo(before);
            }

            double distanceNext = -1;
            //处理末尾轴线标注
            if (endIndex == gridBubbles.Count - 1)
            {
                distanceNext = 4 * circleDiameter;
            }
            else
            {
                var current = gridBubbles[endIndex].Bubble.Center;
                var next = gridBubbles[endIndex + 1].Bubble.Center;
                distanceNext = current.DistanceTo(next);
            }

            //保证气泡之间的距离为直径的三倍
            //如果气泡家族第一个和前面的距离大于三个直径，则第一个可以向左下方移动
            if (distanceBefore > 3 * circleDiameter)
            {
                gridBubbles[startIndex].SideShift(gridBubbles[startIndex + 1].Bubble.Center);
            }

            //同上
            if (gridBubbles[endIndex].Bubble.Center.DistanceTo(gridBubbles[endIndex - 1].Bubble.Center) < 2 * circleDiameter && distanceNext > 3 * circleDiameter)
            {
                gridBubbles[endIndex].SideShift(gridBubbles[endIndex - 1].Bubble.Center);
            }
        }
    }

    /// <summary>
    /// 根据标签的圆心距离是否可以包含在一个圆周内
    /// </summary>
    /// <param name="gridBubbles"></param>
    /// <returns></returns>
    private static List<List<GridBubble>> GroupByIntersection(List<GridBubble> gridBubbles)
    {
        //分组集合
        var groups = new List<List<GridBubble>>();
        // Uses the first bubble's diameter, squared so it can be compared with squared distances.
        // With radius 400 the threshold is 640000, so centres 500 apart join. An empty list throws
        // here.
        var diameter = 2 * gridBubbles[0].Bubble.Radius;
        diameter *= diameter;
        var used = new HashSet<int>();

        for (var i = 0; i < gridBubbles.Count; i++)
        {
            if (used.Contains(i)) continue;
            var startPoint = gridBubbles[i].Bubble.Center;
            var group = new List<GridBubble>();
            group.Add(gridBubbles[i]);
            used.Add(i);
            for (var j = i + 1; j < gridBubbles.Count; j++)
            {
                var nextEndPoint = gridBubbles[j].Bubble.Center;
                // Each bubble is compared with the last one added, so a chain can extend beyond
                // one diameter from its start.
                if (startPoint.DistanceToSquared(nextEndPoint) < diameter)
                {
                    group.Add(gridBubbles[j]);
                    startPoint = nextEndPoint;
                    used.Add(j);
                }
                else
                {
                    // Stops at the first gap, which keeps every group a contiguous run in list
                    // order.
                    break;
                }
            }

            groups.Add(group);
        }

        return groups;
    }

    /// <summary>
    /// 对上下错开位置进行整体优化
    /// </summary>
    private static void OptimizeByUpShift(List<GridBubble> gridBubbles)
    {
        // Regrouped because side shifts have moved the centres.
        var gridGroup = GroupByIntersection(gridBubbles);
        gridGroup.RemoveAll(o => o.Count == 1);
        foreach (var bubbles in gridGroup)
        {
            // Odd runs shift the inner odd positions; five bubbles shift positions 1 and 3. Even
            // runs shift the even positions except the last; four bubbles shift positions 0 and 2,
            // cancelling any side shift first.
            if (bubbles.Count % 2 == 1)
            {
                //从第二个开始向上偏移，后续奇数向上偏移
                for (var j = 1; j < bubbles.Count - 1; j += 2)
                {
                    var index = gridBubbles.IndexOf(bubbles[j]);
                    gridBubbles[index].UpShift();
                }
            }
            else
            {
                for (var j = 0; j < bubbles.Count - 1; j += 2)
                {
                    var index = gridBubbles.IndexOf(bubbles[j]);
                    var bubble = gridBubbles[index];
                    if (bubble.SideShifted)
                    {
                        bubble.CancelSideShift();
                    }

                    bubble.UpShift();
                }
            }
        }
    }
}

/*
 * Orders and orients lines against a direction. SortLines ranks lines by where each crosses an
 * axis through the world origin along that direction, and UnifyDirection flips lines that point
 * against it.
 */
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Peldatro.Geometry
{
	public static class OrderingOperation
    {
        #region Line Ordering
        public static void SortLines(ref List<Line> lines, Vector3d direciton)
        {
            var centerCurveAndInters = new List<(Line, double)>();
            var axis = new Line(new Point3d(0, 0, 0), direciton, 1e3);
            foreach (var line in lines)
            {
                // The parameter lies on the axis's infinite line, so crossings beyond its 1e3
                // length still sort correctly.
                Intersection.LineLine(axis, line, out var aParam, out var _);
                centerCurveAndInters.Add((line, aParam));
            }
            centerCurveAndInters.Sort(delegate (ValueTuple<Line, double> x, ValueTuple<Line, double> y)
            {
                return x.Item2.CompareTo(y.Item2);
            });
            lines = centerCurveAndInters.Select(e => e.Item1).ToList();
        }

        /// <summary>
        /// 使得lines的方向统一（统统与axis的方向相同）
        /// </summary>
        public static void UnifyDirection(this List<Line> lines, Vector3d direciton)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                // Line is a struct, so the copy is flipped and written back. Lines perpendicular
                // to the direction (dot product 0) stay as they are.
                if (Vector3d.Multiply(direciton, lines[i].Direction) < 0)
                {
                    var temp = lines[i];
                    temp.Flip();
                    lines[i] = temp;
                }
            }
        }
        #endregion
    }
}

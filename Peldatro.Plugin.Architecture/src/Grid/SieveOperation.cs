/*
 * Groups grid lines in two ways. GroupByIntersectionAsync splits curves into connected groups, two
 * curves being connected when their curve-curve intersection returns at least one result, and
 * relies on GetRelatedAsync to follow chains of contact. SieveMutuallyOrthogonalSets works only on
 * line directions: it pairs each line that has a later perpendicular partner with the later lines
 * parallel to it. It returns index lists ordered so the first list holds the lines nearer the X
 * axis.
 */
using Peldatro.Geometry;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid
{ 
    public static class SieveOperation
    {
        /// <summary>
        /// 分组50%相交的曲线
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static async Task<List<List<Curve>>> GroupByIntersectionAsync(this IEnumerable<Curve> curves)
        {
            List<List<Curve>> result = new List<List<Curve>>();
            List<Curve> sources = new List<Curve>(curves);
            do
            {
                // A null here means the list is empty and ends the loop; an empty input gives an
                // empty result.
                Curve? srcCurve = sources.FirstOrDefault();
                if (srcCurve == null) 
                { 
                    break;
                }
                sources.Remove(srcCurve);
                //获得50%相交的，且和后续的相连，连结果
                var g = await GetRelatedAsync(srcCurve,sources);
                // Example: A touches B, B touches C, D touches nothing; the first pass yields [B,
                // C, A] and leaves [D], which becomes its own group.
                g.Add(srcCurve); 
                result.Add(g); 
                // Except works as a set operation, so curves already placed in any group are
                // dropped and duplicates collapse.
                sources = sources.Except(result.SelectMany(x => x)).ToList();
            } while (sources.Count>0);
            return result;
        }
        /// <summary>
        /// Returns the curves that touch srcCurve, then recurses from each of them over the
        /// rest, so the result holds every curve reached through a chain.
        /// </summary>
        static async Task<List<Curve>> GetRelatedAsync(Curve srcCurve,List<Curve> curves)
        {
            List<Curve> result = new List<Curve>(); 
            foreach (var curve in curves) 
            {
                if ((await IntersectionOperation.CurveCurveAsync(srcCurve,curve)).Count > 0)
                {
                    result.Add(curve);
                }
            }
            if (result.Any())
            {
                // Each recursion searches only curves not yet found, so a curve joins the result
                // once, and recursion depth grows with the length of the chain.
                var next = curves.Except(result).ToList();
                foreach (var next_src in result.ToList())
                {
                    var found = await GetRelatedAsync(next_src, next);
                    result.AddRange(found);
                    next = next.Except(found).ToList();
                }
            }
            return result;
        }
         
        /// <summary>
        /// 分离两两互相垂直的集合
        /// </summary>
        /// <param name="lines"></param>
        /// <returns></returns>
        public static List<(List<int> line1, List<int> line2)> SieveMutuallyOrthogonalSets(List<Line> lines)
        {
            List<(List<int>, List<int>)> result = new List<(List<int>, List<int>)>();
            List<Vector3d> directions = (from x in lines select x.Direction).ToList();
            HashSet<int> visited = new HashSet<int>();
            for (int index = 0; index < directions.Count; index++)
            {
                Vector3d vector3d = directions[index];
                vector3d.Unitize(); 
                directions[index] = vector3d;
            }
            for (int i = 0; i < directions.Count; i++)
            {
                if (visited.Contains(i))
                {
                    continue;
                }
                List<int> parallels = new List<int>();
                List<int> perpendiculars = new List<int>();
                bool hasPerpendicular = false;
                for (int c = i + 1; c < directions.Count; c++)
                {
                    // Vector3d.Multiply of two vectors is their dot product; for unit vectors, a
                    // value within 0.001 of zero means perpendicular. Only later indices are
                    // checked, so earlier lines never join this group.
                    if (Math.Abs(Vector3d.Multiply(directions[c], directions[i]) - 0.0) < 0.001)
                    {
                        hasPerpendicular = true;
                        perpendiculars.Add(c);
                        visited.Add(c);
                    }
                }
                // A line with no later perpendicular partner appears in no result entry.
                if (!hasPerpendicular)
                {
                    continue;
                }
                parallels.Add(i);
                for (int j = i + 1; j < directions.Count; j++)
                {
                    // Opposite directions count as parallel, hence the second test against the
                    // negated vector.
                    if ((!directions[j].EpsilonEquals(directions[i], 0.001)) && !(-directions[j]).EpsilonEquals(directions[i], 0.001))
                    {
                        continue;
                    }
                    parallels.Add(j);
                    visited.Add(j);
                }
                // The cross product length with the unit X axis is the sine of the angle to X, so
                // at most sin 45° means within 45° of X, and that set goes first. Example:
                // directions (1,0,0), (0,2,0), (-3,0,0) give one entry ([0,2],[1]).
                if (Math.Abs(Vector3d.CrossProduct(Vector3d.XAxis, directions[i]).Length) <= Math.Sin(Math.PI / 4.0))
                {
                    result.Add((parallels, perpendiculars));
                }
                else
                {
                    result.Add((perpendiculars, parallels));
                }
            }
            return result;
        }
    }
}

/*
 * Splits curves into groups that touch through chains of intersections, and sorts lines into pairs
 * of index sets, one perpendicular and one parallel. GroupByIntersectionAsync seeds each group
 * with the first curve still in the pool, lets GetRelatedAsync collect everything reachable from
 * it, then removes the group from the pool. SieveMutuallyOrthogonalSets compares unit directions
 * and uses a shared index set to skip outer indices that are already grouped.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Threading.Tasks;
using Peldatro.Geometry;
using Peldatro.Compute.SDK.Rhino.Intersect;
using Rhino.Geometry;

namespace Peldatro.Geometry
{
    public static class SieveOperation
    {
        /// <summary>
        /// 按照曲线相交情况进行筛选
        /// </summary>
        public static async Task<List<List<Curve>>> GroupByIntersectionAsync(this IEnumerable<Curve> curves)
        {
            var result = new List<List<Curve>>();
            var sources = new List<Curve>(curves);
            do
            {
                Curve srcCurve = sources.FirstOrDefault();
                if (srcCurve == null)
                {
                    break;
                }
                sources.Remove(srcCurve);
                // The seed is removed before the search so it is not tested against itself, then
                // appended last, so each group ends with its seed.
                var related = await GetRelatedAsync(srcCurve, sources);
                related.Add(srcCurve);
                result.Add(related);
                // Flattening every group so far drops all assigned curves, not only the seed, so
                // the next pass starts from a curve nothing has reached.
                sources = sources.Except(result.SelectMany(x =>x)).ToList();
            } while (sources.Count > 0);

            return result;
        }

        /// <summary>
        /// Collects curves meeting srcCurve, then recurses from every hit, so curves that meet any
        /// hit are found through it.
        /// </summary>
        private static async Task<List<Curve>> GetRelatedAsync(Curve srcCurve, List<Curve> curves)
        {
            var result = new List<Curve>();
            foreach (var curve in curves)
            {
                var events = await IntersectionOperation.CurveCurveAsync(srcCurve, curve);
                if (events.Count > 0)
                    result.Add(curve);
            }

            if (result.Any())
            {
                // Deeper searches only look at curves not yet found. Example: A meets B and B
                // meets C; the pass from A finds B, and the call from B over the rest finds C.
                var remainCurves = curves.Except(result).ToList();
                // Iterates a snapshot because AddRange below grows result inside the loop, and
                // enumerating the live list would throw.
                foreach (var hit in result.ToList())
                {
                    var more = await GetRelatedAsync(hit, remainCurves);
                    result.AddRange(more);
                    remainCurves = remainCurves.Except(more).ToList();
                }
            }

            return result;
        }

        public static List<(List<int>,List<int>)> SieveMutuallyOrthogonalSets(List<Line> lines)
        {
            var list=new List<(List<int>, List<int>)>();
    
            var lineVectors=lines.Select(x=>x.Direction).ToList();
            var indexsMark=new HashSet<int>();
            //单位化线
            for (int i = 0; i < lineVectors.Count; i++)
            {
                var temp=lineVectors[i];
                temp.Unitize();
                lineVectors[i]=temp;
            }
            for (int i = 0; i < lineVectors.Count; i++)
            {
                //是否已经使用过
                if(indexsMark.Contains(i)) continue;
                var set1=new List<int>();
                var set2=new List<int>();
                var isArea=false;
                for (int j = (i+1); j < lineVectors.Count; j++)
                {
                    
                    // With unit vectors the dot product is the cosine of the angle, so under 0.001
                    // means within about 0.06 degrees of perpendicular; 89.9 degrees gives about
                    // 0.0017 and is rejected.
                    if(Math.Abs(lineVectors[j]*lineVectors[i]-0)<0.001)
                    {
                        isArea=true;
                        set2.Add(j);
                        indexsMark.Add(j);
                    }
                }

                if(!isArea) continue;
                
                set1.Add(i);
                for (int j = (i + 1); j < lineVectors.Count; j++)
                {
                    // Parallel test uses the default angle tolerance of the vector parallel check.
                    if (lineVectors[j].IsParallelTo(lineVectors[i])!=0)
                    {
                        set1.Add(j);
                        indexsMark.Add(j);
                    }
                }

                // The cross product's length with the X axis is the sine of the angle to it,
                // compared with sin 45° ≈ 0.707. Line i at 30° gives 0.5 and its parallel set
                // comes first; at 60° it gives about 0.866 and the perpendicular set comes first.
                var sin = Math.Sin(Math.PI / 4);
                if (Math.Abs(Vector3d.CrossProduct(Vector3d.XAxis, lineVectors[i]).Length) <= sin)
                {
                    list.Add((set1, set2));
                }
                else
                {
                    list.Add((set2, set1));
                }
            }

            return list;
        }
    }
}

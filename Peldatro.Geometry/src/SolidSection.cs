/*
 * Cuts breps with a plane using MeshCompute.BrepSection. Each resulting polyline has colinear
 * segments merged at tolerance 0.1 before being joined into curves at tolerance 1.0. The async
 * versions run the same work through Task.Run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Peldatro.Compute.SDK.Rhino;
using Rhino.Geometry;

namespace Peldatro.Geometry;

public static class SolidSection
{
    public static Curve[] BrepSection(this IEnumerable<Brep> breps, Plane clippingPlane)
    {
        var multiPolylineCurve = MeshCompute.BrepSection(breps, clippingPlane);
        var polylineCurves = multiPolylineCurve.Select(x =>
        {
            // Merges colinear segments on x in place before it is turned into a PolylineCurve.
            x.MergeColinearSegments(0.1, true);
            return x.ToPolylineCurve();
        });
        return Curve.JoinCurves(polylineCurves, 1.0);
    }

    public static async Task<Curve[]> BrepSectionAsync(this IEnumerable<Brep> breps, Plane clippingPlane)
    {
        return await Task.Run(() =>
        {
            // The input is enumerated with ToList inside the task, so the enumeration also runs on
            // the worker thread.
            return BrepSection(breps.ToList(), clippingPlane);
        });
    }
    
    /// <summary>
    /// Returns one joined Curve array for each input brep array, in the order MeshCompute returns
    /// them.
    /// </summary>
    public static IEnumerable<Curve[]> BrepSection(this IEnumerable<Brep[]> breps, Plane clippingPlane)
    {
        var multiPolylineCurve = MeshCompute.BrepSection(breps, clippingPlane);
        var results = new List<Curve[]>();
        foreach (var polylines in multiPolylineCurve)
        {
            var polylineCurves = polylines.Select(x =>
            {
                x.MergeColinearSegments(0.1, true);
                return x.ToPolylineCurve();
            });
            var result= Curve.JoinCurves(polylineCurves, 1.0);
            results.Add(result);
        }
        
        return results;
    }

    public static async Task<IEnumerable<Curve[]>> BrepSectionAsync(this IEnumerable<Brep[]> breps, Plane clippingPlane)
    {
        return await Task.Run(() =>
        {
            return BrepSection(breps.ToList(), clippingPlane);
        });
    }
    
}

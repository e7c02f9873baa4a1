/*
 * Builds Breps from closed curves: planar faces, straight extrusions with optional caps, and
 * sweeps along a rail with end caps. The async methods wrap the same BrepCompute and
 * SurfaceCompute calls in Task.Run, and ExtrudeBrepAsync chains them. Joins use a tolerance of
 * 1.0. Capped versions join a bottom face, a moved copy of it and the side surface, then fall back
 * when the result is not valid or not solid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Peldatro.Compute.SDK.Rhino;
using Rhino.Geometry;
using System.Linq;


namespace Peldatro.Geometry
{
    public class SolidBuilder
    {
        public static async Task<Brep[]> CreatePlanarBrepsAsync(Curve curve)
        {
            return await Task.Run(() => BrepCompute.CreatePlanarBreps(curve));
        }
        public static async Task<Brep[]> JoinBrepsAsync(IEnumerable<Brep> breps)
        {
            return await Task.Run(() => BrepCompute.JoinBreps(breps, 1.0));
        }
        
        public static async Task<Brep> CreateExtrusionAsync(Curve curve,Vector3d vector)
        {
            return await Task.Run(() => SurfaceCompute.CreateExtrusion(curve,vector).ToBrep());
        }
        public static Brep ExtrudeBrep(Curve contour, Vector3d vector,bool isCap=true)
        {
            if (contour is null || !contour.IsClosed || vector.IsZero)
                throw new ArgumentException("contour 不能为空，必须是封闭的，vector不能是0");
            var breps =  BrepCompute.CreatePlanarBreps(contour);  
            if (breps == null)
                throw new ArgumentException("生成的面为空，请检查");
            if (isCap)
            {
                var bottom = breps[0];
                var top = bottom.DuplicateBrep();
                top.Translate(vector);
                var body = SurfaceCompute.CreateExtrusion(contour, vector).ToBrep();
                // Only the first joined Brep is kept; if it is not valid, the flat planar face
                // breps[0] is returned instead of a solid.
                var joinBrep = BrepCompute.JoinBreps(new List<Brep>(){bottom,top,body}, 1.0)[0];
                if (!joinBrep.IsValid)
                {
                    joinBrep = breps[0];
                }

                return joinBrep; 
            }
            else
            {
                // Without caps the result is the open side surface alone.
                return SurfaceCompute.CreateExtrusion(contour, vector).ToBrep();
            }
        }
        
        public static async Task<Brep> MergeCoplanarFacesAsync(Brep brep)
        {
            return await Task.Run(() =>
            {
                BrepCompute.MergeCoplanarFaces(brep, out Brep outBrep, 1.0);
                return outBrep;
            });
        }

        public static async Task<Brep> ExtrudeBrepAsync(Curve contour, Vector3d vector, bool isCap = true)
        {
            if (contour is null || !contour.IsClosed || vector.IsZero)
                throw new ArgumentException("contour 不能为空，必须是封闭的，vector不能是0");
            contour.Simplify();
            var breps = await CreatePlanarBrepsAsync(contour);
            if (breps == null)
                throw new ArgumentException("生成的面为空，请检查");
              
            if (isCap)
            {
                var bottom = breps[0];
                var top = bottom.DuplicateBrep();
                // The copy is translated so that bottom stays in place, since both faces join with
                // the side surface.
                top.Translate(vector);
                var body = await CreateExtrusionAsync(contour, vector);
                var joinBreps = await JoinBrepsAsync(new List<Brep>(){bottom,top,body});
                var joinBrep = joinBreps[0];
                // On failed join, extrudes the bottom face along a line from the outline's
                // polyline centre, or from its start when the outer loop is not a polyline.
                if (!joinBrep.IsValid)
                {
                    var loopCurve = bottom.Faces[0].OuterLoop.To3dCurve();
                    var origin = loopCurve.TryGetPolyline(out var collineation1)
                        ? collineation1.CenterPoint()
                        : loopCurve.PointAtStart;
                    // The line starts at origin and takes its direction and length from vector, so
                    // the fallback solid has the requested height.
                    var collineation2 = new Line(origin, vector);
                    joinBrep = bottom.Faces[0].CreateExtrusion(new LineCurve(collineation2), true);
                }

                return joinBrep;
            }
            else
            {
                return await CreateExtrusionAsync(contour,vector);
            }
        }

        private static Plane GetRailStartPlane(Curve rail)
        {
            // The plane's normal is the rail's start tangent, so its axes lie across the rail; the
            // bottom cap is moved from this frame.
            return new Plane(rail.PointAtStart, rail.TangentAtStart);
        }

        private static Plane GetRailEndPlane(Plane startPlane, Curve rail, bool ySame)
        {
            if (ySame)
            {
                var ay = startPlane.YAxis;
                var xa = ay;
                // Rotating the kept Y axis by -90° about the end tangent T gives X = Y × T; when Y
                // is perpendicular to T, the normal X × Y equals T, so the end frame faces along
                // the rail.
                xa.Rotate(-Math.PI / 2, rail.TangentAtEnd);
                return new Plane(rail.PointAtEnd, xa, ay);
            }

            var xs = startPlane.XAxis;
            var ys = xs;
            // Here X is kept and Y = T × X, so the normal is T when X is perpendicular to T. The
            // two variants keep different axes, and which one stays perpendicular depends on how
            // the rail turns.
            ys.Rotate(Math.PI / 2, rail.TangentAtEnd);
            return new Plane(rail.PointAtEnd, xs, ys);
        }

        public static async Task<Brep[]> ExtrudeBrepAsync(Curve contour, Curve rail, bool isCap = true)
        {
            if (contour is null || !contour.IsClosed)
                throw new ArgumentException("contour 不能为空，必须是封闭的，vector不能是0");
            return await Task.Run(() =>
            {
                // The sweep gives an array, and the caps are appended to it so that every piece
                // joins in one call.
                var surfaceBrep = BrepCompute.CreateFromSweep(rail, contour, true, 1.0);
                if (isCap)
                {
                    var bottom = BrepCompute.CreatePlanarBreps(contour).FirstOrDefault();
                    var top =bottom.DuplicateBrep();
                    var startRailPlane = GetRailStartPlane(rail);
                    var endPlane = GetRailEndPlane(startRailPlane, rail, true);
                    
                    // Carries the cap from the rail's start frame to its end frame, where the
                    // sweep ends.
                    var transform = Transform.PlaneToPlane(startRailPlane, endPlane);
                    top.Transform(transform);
                    var breps=BrepCompute.JoinBreps(surfaceBrep.Append(bottom).Append(top), 1.0);
                    // If any joined result is solid it is returned at once. Otherwise the X-kept
                    // frame is tried, and that second join is returned whether it is solid or not.
                    if (breps.Any(x => x.IsSolid))
                        return breps;
                    
                    top=bottom.DuplicateBrep();
                    endPlane = GetRailEndPlane(startRailPlane, rail, false);
                    
                    transform = Transform.PlaneToPlane(startRailPlane, endPlane);
                    top.Transform(transform);
                    return BrepCompute.JoinBreps(surfaceBrep.Append(bottom).Append(top), 1.0);
                }
                
                return surfaceBrep;
            });
        }
    }
}

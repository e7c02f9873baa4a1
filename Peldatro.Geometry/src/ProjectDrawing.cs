/*
 * Works out which brep faces show in a projection onto a plane and what remains of each face once
 * faces in front of it are cut away. VisibilityAnalysis filters one brep's faces by position and
 * normal. The list ProjectAsync tests each face against every other with ObstructionAnalysisAsync.
 * It passes the faces judged in front to the single-face ProjectAsync, which flattens them and
 * subtracts their union. It then clips the result to the valid region.
 */
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Peldatro.Geometry
{ 
	public class ProjectDrawing
    {
        #region Visibility Analysis
        /// <summary>
        /// Keeps faces that reach below the plane in its local Z. It then drops those whose normal
        /// at parameter (0,0) is 90° or more from the plane's Z axis. VectorAngle yields 0 to π, so
        /// the 3π/2 upper bound excludes nothing.
        /// </summary>
        public static List<int> VisibilityAnalysis(Brep b, Plane pl)
        {
            var visibles = new List<int>();
            var faces = new List<BrepFace>();
            foreach (var f in b.Faces)
            {
                if (f.ToBrep().GetBoundingBox(pl).Min.Z < 0)
                {
                    faces.Add(f);
                }
            }
            foreach (var item in faces.ToArray())
            {
                var v = Vector3d.VectorAngle(item.NormalAt(0, 0), pl.ZAxis);
                if (Math.PI / 2 <= v && v <= 3 * Math.PI / 2)
                {
                    faces.Remove(item);
                }
            }
            foreach (var item in faces)
            {
                visibles.Add(item.FaceIndex);
            }
            return visibles;
        }



        /// <summary>
        /// 遮挡分析
        /// </summary>
        public static async Task<bool> ObstructionAnalysisAsync(Brep a, Brep b, Plane pl)
        {
            if (!a.IsValid || !b.IsValid)
            {
                return false;
            }
            var FA = a.GetBoundingBox(pl);
            var FB = b.GetBoundingBox(pl);


            // Returns false when the plane-aligned boxes don't overlap in X and Y; boxes that only
            // share an edge count as separate.
            if (FB.Min.X >= FA.Max.X
                || FB.Max.X <= FA.Min.X
                || FB.Min.Y >= FA.Max.Y
                || FB.Max.Y <= FA.Min.Y)
            {
                return false;
            }

            // A's first outer loop is moved 5e4 against the plane's Z axis and extruded by 1e5 to
            // make a long prism that B is trimmed with. If no prism is made or the trim leaves
            // nothing, the whole of B is used.
            var boundaryA = a.Faces[0].OuterLoop.To3dCurve();
            boundaryA.Translate(pl.ZAxis * -5e4);
            var boxA = Extrusion.Create(boundaryA, 1e5, false);
            List<Brep> trimmedB = null;
            if (boxA is null)
            {
                trimmedB = new List<Brep> { b };
            }
            else
            {
                trimmedB = (await b.TrimAsync(boxA.ToBrep(), 1))?.ToList();
            }

            if (trimmedB is null || !trimmedB.Any())
            {
                trimmedB = new List<Brep> { b };
            }

            //比较pl投影后的Z值，判断B是否挡住了A
            if (!a.Faces[0].TryGetPlane(out var apl, 1))
            {
                var u = a.Faces[0].Domain(0).Mid;
                var v = a.Faces[0].Domain(1).Mid;
                apl = new Plane(a.Faces[0].PointAt(u, v), a.Faces[0].NormalAt(u, v));
            }
            var p1 = trimmedB[0].Vertices[0].Location;
            apl.RemapToPlaneSpace(p1, out var pTrans);
            if (pTrans.Z < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static async Task<List<List<Brep>>> ProjectAsync(List<Brep> faces, List<Brep> validRegion, Plane pl, bool isExteriorElevation)
        {
            // With no valid region, each face is returned alone and unprojected.
            if (!validRegion.Any())
            {
                return faces.Select(x => new List<Brep> { x }).ToList();
            }

            var tmp = new List<Brep>[faces.Count];
            for (int i = 0; i < faces.Count; i++)
            {
                // Every other face starts as a candidate, and those that ObstructionAnalysisAsync
                // rejects are removed. The loop iterates a snapshot because the list shrinks.
                var obstructions = new List<Brep>(faces);
                obstructions.RemoveAt(i);
                foreach (var b in obstructions.ToArray())
                {
                    if (!await ObstructionAnalysisAsync(faces[i], b, pl))
                    {
                        obstructions.Remove(b);
                    }
                }
                var p = await ProjectAsync(faces[i], obstructions, pl);
                List<Brep> res;
                // Exterior elevations keep the part outside validRegion; otherwise only the part
                // inside is kept. Entry i belongs to faces[i].
                if (isExteriorElevation)
                {
                    res = (await p.CreatePlanarDifferenceAsync(validRegion, pl, 1)).ToList();
                }
                else
                {
                    res = (await p.CreatePlanarIntersectionAsync(validRegion, pl, 1)).ToList();
                }
                tmp[i] = res;
            }
            return tmp.ToList();
        }

        public static async Task<List<Brep>> ProjectAsync(Brep a, List<Brep> obstructions, Plane pl)
        {
            // Inputs are deep-cloned before projecting, so the caller's breps are untouched.
            var trans = Transform.PlanarProjection(pl);
            var aProjection = a.DeepClone();
            aProjection.Transform(trans);

            var oProjections = new List<Brep>(obstructions.Count);
            foreach (var o in obstructions)
            {
                var oProjection = o.DeepClone();
                oProjection.Transform(trans);
                oProjections.Add(oProjection);
            }

            if (!oProjections.Any())
            {
                return new List<Brep> { aProjection };
            }

            // If the planar union returns null, the separate projections are subtracted instead.
            var unionOs = (await oProjections.CreatePlanarUnionAsync(pl, 1))?.ToList();
            return (await new List<Brep> { aProjection }.CreatePlanarDifferenceAsync(unionOs == null ? oProjections : unionOs, pl, 1)).ToList();
        }
        #endregion Visibility Analysis
    }

}

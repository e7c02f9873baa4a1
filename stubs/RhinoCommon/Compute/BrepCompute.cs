// Stand-in for the client of the remote geometry compute service (Peldatro.Compute.SDK.Rhino),
// which can't be had here (see README.md, "Stand-ins"). Each call is worked out locally by the
// same code as the RhinoCommon stand-in members.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using Rhino.Geometry;

namespace Peldatro.Compute.SDK.Rhino
{
    public static class BrepCompute
    {
        public static Brep[] CreatePlanarBreps(Curve inputLoop) => Brep.CreatePlanarBreps(inputLoop, 0.001);

        public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance) => Brep.JoinBreps(brepsToJoin, tolerance);

        public static Brep[] CreatePlanarUnion(IEnumerable<Brep> breps, Plane plane, double tolerance) => Brep.CreatePlanarUnion(breps, plane, tolerance);

        public static Brep[] CreatePlanarDifference(IEnumerable<Brep> b0, IEnumerable<Brep> b1, Plane plane, double tolerance)
        {
            return BrepStandIn.Planar(b0, b1, plane, ClipType.Difference);
        }

        public static Brep[] CreatePlanarIntersection(IEnumerable<Brep> b0, IEnumerable<Brep> b1, Plane plane, double tolerance)
        {
            return BrepStandIn.Planar(b0, b1, plane, ClipType.Intersection);
        }

        public static Brep[] CreatePlanarIntersection(Brep b0, Brep b1, Plane plane, double tolerance) => Brep.CreatePlanarIntersection(b0, b1, plane, tolerance);

        public static Brep[] CreateBooleanIntersection(IEnumerable<Brep> firstBrep, IEnumerable<Brep> secondBrep, double tolerance)
        {
            return Brep.CreateBooleanIntersection(firstBrep, secondBrep, tolerance);
        }

        public static Brep[] CreateSolidUnion(Brep[] breps, double tolerance) => Brep.CreateBooleanUnion(breps, tolerance);

        public static Brep[] CreateSolidDifference(IEnumerable<Brep> firstBrep, IEnumerable<Brep> secondBrep, double tolerance)
        {
            return Brep.CreateBooleanDifference(firstBrep, secondBrep, tolerance);
        }

        /// <summary>
        /// The parts of the brep outside the cutters and the parts inside them.
        /// </summary>
        public static Brep[] Split(Brep brep, IEnumerable<Brep> cutters, double tolerance)
        {
            var cutterList = cutters.ToList();
            return Brep.CreateBooleanDifference(new[] { brep }, cutterList, tolerance)
                .Concat(Brep.CreateBooleanIntersection(new[] { brep }, cutterList, tolerance))
                .ToArray();
        }

        /// <summary>
        /// The parts of the brep that lie inside the cutter.
        /// </summary>
        public static Brep[] Trim(Brep brep, Brep cutter, double tolerance) => Brep.CreateBooleanIntersection(brep, cutter, tolerance);

        /// <summary>
        /// The separate solid regions of a prism (one a region of its footprint); another brep is
        /// one region.
        /// </summary>
        public static Brep[] GetRegionBreps(Brep brep)
        {
            try
            {
                return Brep.CreateBooleanUnion(new[] { brep }, 0.001);
            }
            catch (NotSupportedException)
            {
                return new[] { brep };
            }
        }

        public static double GetVolume(Brep brep) => Polygons.Volume(brep);

        /// <summary>
        /// A prism is rebuilt with one face for each top, bottom and straight side; another brep
        /// is left as it is and false is returned.
        /// </summary>
        public static bool MergeCoplanarFaces(Brep brep, out Brep merged, double tolerance)
        {
            try
            {
                var prism = BrepStandIn.Prism(brep);
                var footprint = Clipper.SimplifyPaths(prism.Footprint, tolerance);
                merged = Brep.JoinBreps(Polygons.Regions(footprint).Select(r => BrepStandIn.Extrude(r, prism.Bottom, prism.Top)), tolerance)[0];
                return true;
            }
            catch (NotSupportedException)
            {
                merged = brep.DuplicateBrep();
                return false;
            }
        }

        /// <summary>
        /// Sweeps the shape along a straight rail; other rails are refused.
        /// </summary>
        public static Brep[] CreateFromSweep(Curve rail, Curve shape, bool closed, double tolerance)
        {
            if (!rail.IsLinear())
            {
                throw new NotSupportedException("The stand-in sweeps along straight rails only.");
            }

            return new[] { SurfaceCompute.CreateExtrusion(shape, rail.PointAtEnd - rail.PointAtStart).ToBrep() };
        }
    }
}

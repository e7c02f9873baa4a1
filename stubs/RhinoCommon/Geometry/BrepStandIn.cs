// Stand-in for the RhinoCommon brep members that Rhino3dm lacks (see README.md, "Stand-ins").
// Planar regions are exact (Clipper2). Solid booleans are computed for vertical prisms (a
// footprint between two heights, as walls, slabs and columns are), cut into slabs at every height
// where an operand starts or ends; any other solid is refused with NotSupportedException.
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace Rhino.Geometry
{
    public static class BrepStandIn
    {
        extension(Brep)
        {
            public static Brep[] CreatePlanarBreps(Curve inputLoop, double tolerance)
            {
                return CreatePlanarBreps(new[] { inputLoop }, tolerance);
            }

            /// <summary>
            /// One planar brep a region: curves inside another curve are its holes.
            /// </summary>
            public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops, double tolerance)
            {
                // The tolerance is ignored, and the regions are built from the loops' polyline
                // forms, so arcs come out as straight segments. RhinoCommon trims with the
                // boundary curves themselves.
                var loops = inputLoops.Where(c => c != null && c.IsClosed).ToList();
                if (loops.Count == 0)
                {
                    return null;
                }

                var plane = Polygons.PlaneOf(loops);
                var paths = Polygons.ToPaths(loops, plane);
                return Polygons.ToBreps(Clipper.Union(paths, FillRule.EvenOdd), plane);
            }

            public static Brep[] CreatePlanarUnion(IEnumerable<Brep> breps, Plane plane, double tolerance)
            {
                return Polygons.ToBreps(Polygons.Shadow(breps, plane), plane);
            }

            public static Brep[] CreatePlanarIntersection(Brep b0, Brep b1, Plane plane, double tolerance)
            {
                return Planar(new[] { b0 }, new[] { b1 }, plane, ClipType.Intersection);
            }

            /// <summary>
            /// The pieces in one brep: faces are gathered, edges are not merged.
            /// </summary>
            public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance)
            {
                // Every piece goes into one brep even where pieces do not touch, whereas
                // RhinoCommon's JoinBreps gives separate breps for pieces that do not join.
                var joined = new Brep();
                foreach (var brep in brepsToJoin.Where(b => b != null))
                {
                    joined.Append(brep);
                }

                Polygons.OrientOutward(joined);
                return new[] { joined };
            }

            public static Brep[] CreateBooleanUnion(IEnumerable<Brep> breps, double tolerance)
            {
                return Solid(breps, Array.Empty<Brep>(), ClipType.Union);
            }

            public static Brep[] CreateBooleanIntersection(IEnumerable<Brep> firstBrep, IEnumerable<Brep> secondBrep, double tolerance)
            {
                return Solid(firstBrep, secondBrep, ClipType.Intersection);
            }

            public static Brep[] CreateBooleanIntersection(Brep firstBrep, Brep secondBrep, double tolerance)
            {
                return Solid(new[] { firstBrep }, new[] { secondBrep }, ClipType.Intersection);
            }

            public static Brep[] CreateBooleanDifference(IEnumerable<Brep> firstBrep, IEnumerable<Brep> secondBrep, double tolerance)
            {
                return Solid(firstBrep, secondBrep, ClipType.Difference);
            }
        }

        internal static Brep[] Planar(IEnumerable<Brep> a, IEnumerable<Brep> b, Plane plane, ClipType operation)
        {
            var subject = Polygons.Shadow(a, plane);
            var clip = Polygons.Shadow(b, plane);
            var result = operation == ClipType.Difference
                ? Clipper.Difference(subject, clip, FillRule.NonZero, Polygons.Precision)
                : Clipper.Intersect(subject, clip, FillRule.NonZero, Polygons.Precision);
            return Polygons.ToBreps(result, plane);
        }

        /// <summary>
        /// The footprint and heights of a vertical prism, or NotSupportedException for another solid.
        /// </summary>
        internal static (PathsD Footprint, double Bottom, double Top) Prism(Brep brep)
        {
            var box = brep.GetBoundingBox(true);
            var footprint = Polygons.Shadow(new[] { brep }, Plane.WorldXY);
            var volume = Polygons.Volume(brep);
            if (volume <= 0 || Math.Abs(Clipper.Area(footprint) * (box.Max.Z - box.Min.Z) - volume) > volume * 1e-3)
            {
                throw new NotSupportedException("The stand-in computes solid booleans of vertical prisms only.");
            }

            return (footprint, box.Min.Z, box.Max.Z);
        }

        internal static Brep[] Solid(IEnumerable<Brep> a, IEnumerable<Brep> b, ClipType operation)
        {
            // Any operand that is not a vertical prism makes Prism throw, while RhinoCommon's
            // booleans return null when they fail. The tolerance is ignored, and the answer is one
            // prism per region of each slab, stacked rather than fused, where RhinoCommon gives
            // one closed solid per connected piece.
            var first = a.Select(Prism).ToList();
            var second = b.Select(Prism).ToList();
            var heights = first.Concat(second).SelectMany(p => new[] { p.Bottom, p.Top }).Distinct().OrderBy(z => z).ToList();
            var slabs = new List<(PathsD Footprint, double Bottom, double Top)>();
            for (var i = 1; i < heights.Count; i++)
            {
                var mid = (heights[i - 1] + heights[i]) / 2;
                var subject = Clipper.Union(new PathsD(first.Where(p => p.Bottom < mid && mid < p.Top).SelectMany(p => p.Footprint)), FillRule.NonZero);
                var clip = Clipper.Union(new PathsD(second.Where(p => p.Bottom < mid && mid < p.Top).SelectMany(p => p.Footprint)), FillRule.NonZero);
                var footprint = operation switch
                {
                    ClipType.Union => subject,
                    ClipType.Difference => Clipper.Difference(subject, clip, FillRule.NonZero, Polygons.Precision),
                    _ => Clipper.Intersect(subject, clip, FillRule.NonZero, Polygons.Precision)
                };
                if (Math.Abs(Clipper.Area(footprint)) < 1e-9)
                {
                    continue;
                }

                var below = slabs.Count > 0 ? slabs[slabs.Count - 1] : default;
                if (below.Footprint != null && Math.Abs(below.Top - heights[i - 1]) < 1e-9 && Same(below.Footprint, footprint))
                {
                    slabs[slabs.Count - 1] = (below.Footprint, below.Bottom, heights[i]);
                }
                else
                {
                    slabs.Add((footprint, heights[i - 1], heights[i]));
                }
            }

            return slabs.SelectMany(s => Polygons.Regions(s.Footprint).Select(r => Extrude(r, s.Bottom, s.Top))).ToArray();
        }

        private static bool Same(PathsD a, PathsD b)
        {
            return Math.Abs(Clipper.Area(Clipper.Xor(a, b, FillRule.NonZero, Polygons.Precision))) < 1e-9;
        }

        /// <summary>
        /// A closed prism over one region (outer boundary and holes) between two heights.
        /// </summary>
        internal static Brep Extrude(List<PathD> region, double bottom, double top)
        {
            var brep = new Brep();
            var down = new Plane(new Point3d(0, 0, bottom), Vector3d.XAxis, -Vector3d.YAxis);
            var up = new Plane(new Point3d(0, 0, top), Vector3d.XAxis, Vector3d.YAxis);
            brep.Append(Polygons.ToBrep(region.Select(p => Polygons.ToCurve(p, Plane.WorldXY).Moved(bottom)).ToList(), down));
            brep.Append(Polygons.ToBrep(region.Select(p => Polygons.ToCurve(p, Plane.WorldXY).Moved(top)).ToList(), up));
            foreach (var path in region)
            {
                for (var i = 0; i < path.Count; i++)
                {
                    var p = new Point3d(path[i].x, path[i].y, bottom);
                    var q = new Point3d(path[(i + 1) % path.Count].x, path[(i + 1) % path.Count].y, bottom);
                    // The normal (q - p) x Z points out of the region for an outer boundary and
                    // into the hole for a hole.
                    var side = new Plane(p, q - p, Vector3d.ZAxis);
                    var height = new Vector3d(0, 0, top - bottom);
                    var outline = new Polyline { p, q, q + height, p + height, p }.ToPolylineCurve();
                    brep.Append(Brep.CreateTrimmedPlane(side, outline));
                }
            }

            return brep;
        }
    }

    internal static class CurveTranslation
    {
        internal static Curve Moved(this Curve curve, double z)
        {
            curve.Translate(new Vector3d(0, 0, z));
            return curve;
        }
    }
}

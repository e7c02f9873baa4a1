/*
 * Extension methods that compare RhinoCommon bounding boxes and measure collections of geometry,
 * texts and segments. Each collection method folds every non-null item's box into one that starts
 * as BoundingBox.Empty, so an empty or all-null input returns an invalid box. The plane overloads
 * measure each item through the transform from the given plane to world XY, which aligns the union
 * with the plane's axes, and then map the result back with the inverse. The overloads with an out
 * Box go further: they pass that result, as a Brep or else as a rectangle curve, to the library's
 * plane-aligned GetBoundingBox.
 */
using Peldatro.Geometry;
using Newtonsoft.Json;
using Rhino.Collections;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Peldatro.Geometry
{
    public static class BoundingBoxExtend
    {


        public static bool IsContains(this BoundingBox boundingBox, BoundingBox another)
        {
            // Compares the corner points coordinate by coordinate and uses no tolerance.
            return boundingBox.Min.X <= another.Min.X && boundingBox.Min.Y <= another.Min.Y && boundingBox.Min.Z <= another.Min.Z
                && boundingBox.Max.X >= another.Max.X && boundingBox.Max.Y >= another.Max.Y && boundingBox.Max.Z >= another.Max.Z;
        }
        /// <summary>
        /// Each corner coordinate may differ by up to 1.0 unit, and both Min and Max must match;
        /// for example Min (0,0,0) matches (0.9,0,0.5) but not (1.5,0,0).
        /// </summary>
        public static bool IsEqual(this BoundingBox boundingBox, BoundingBox another)
        {
            return boundingBox.Min.EpsilonEquals(another.Min, 1.0) && boundingBox.Max.EpsilonEquals(another.Max, 1.0);
        }
        public static BoundingBox GetBoundingBox(this IEnumerable<GeometryBase> geometries)
        {
            // Starting from Empty means the result stays Empty, and so not valid, when the
            // sequence is empty or holds only nulls.
            BoundingBox boundingBox = BoundingBox.Empty;
            foreach (var geometry in geometries)
            {
                if (geometry != null)
                {
                    // Passing false asks for the fast estimated box, which may be looser than the
                    // exact one.
                    boundingBox.Union(geometry.GetBoundingBox(false));
                }
            }
            return boundingBox;
        }

        public static BoundingBox GetBoundingBox(this IEnumerable<PeldatroText> peldatroTexts)
        {
            BoundingBox boundingBox = BoundingBox.Empty;
            foreach (var peldatroText in peldatroTexts)
            {
                if (peldatroText != null)
                {
                    // Each text is measured through the entity that GetTextEntity returns; as with
                    // geometries, nulls are skipped.
                    boundingBox.Union(peldatroText.GetTextEntity().GetBoundingBox(false));
                }
            }
            return boundingBox;
        }

        /// <summary>
        /// Multiplying two vectors here gives their dot product, so height is the component of the
        /// half-diagonal (Max minus Center) along plane.XAxis, and width is its component along
        /// plane.YAxis. For a box from (0,0,0) to (4,2,6) on WorldXY, the half-diagonal is (2,1,3),
        /// giving height 2 and width 1: a 4 by 2 rectangle centred at (2,1,3), at the box's
        /// mid-height.
        /// </summary>
        public static Rectangle3d GetRectangle3d(this BoundingBox boundingBox, Plane plane)
        {
            var height = plane.XAxis * (boundingBox.Max - boundingBox.Center);
            var width = (boundingBox.Max - boundingBox.Center) * plane.YAxis;

            return new Rectangle3d(new Plane(boundingBox.Center, plane.XAxis, plane.YAxis), new Interval(-height, height), new Interval(-width, width));
        }

        public static BoundingBox GetBoundingBox(this IEnumerable<GeometryBase> geometries, Plane plane)
        {
            BoundingBox boundingBox = BoundingBox.Empty;
            // This transform takes plane coordinates to world XY, so measuring each item through
            // it gives a box aligned with the plane's axes, expressed in the plane's local frame.
            var inversePlane = Transform.PlaneToPlane(plane, Plane.WorldXY);

            foreach (var geometry in geometries)
            {
                if (geometry != null)
                {
                    boundingBox.Union(geometry.GetBoundingBox(inversePlane));
                }
            }
            
            //do invert

            Transform brepTransform;
            inversePlane.TryGetInverse(out brepTransform);
            // Transforming a BoundingBox maps its corners and re-encloses them, so the returned
            // box is world-aligned and encloses the plane-oriented extent rather than being
            // oriented itself.
            boundingBox.Transform(brepTransform);

            return boundingBox;
        }

        public static BoundingBox GetBoundingBox(this IEnumerable<GeometryBase> geometries, Plane plane, out Box box)
        {
            BoundingBox boundingBox = BoundingBox.Empty;
            var inversePlane = Transform.PlaneToPlane(plane, Plane.WorldXY);

            foreach (var geometry in geometries)
            {
                if (geometry != null)
                {
                    boundingBox.Union(geometry.GetBoundingBox(inversePlane));
                }
            }

            //do invert

            Transform brepTransform;
            inversePlane.TryGetInverse(out brepTransform);
            // A Box carries its own plane, so after the inverse transform it sits in world space,
            // oriented like the input plane.
            box = new Box(boundingBox);
            box.Transform(brepTransform);

            //try brep
            var brepBase = box.ToBrep();
            if (brepBase != null)
            {
                // The Brep of that box is measured again by the library's plane-aligned overload,
                // which overwrites box; the returned value comes from that call, not from the
                // local union.
                return brepBase.GetBoundingBox(plane, out box);
            }

            //try Curve
            var curveBase = CurveExtend.Rectangle3dTransform(boundingBox.GetRectangle3d(Plane.WorldXY), brepTransform).ToPolyline().ToPolylineCurve();
            // Without a Brep, the local box's footprint on WorldXY, at its centre elevation, is
            // mapped back by CurveExtend.Rectangle3dTransform with the inverse. It is then turned
            // into a polyline curve and measured in the plane the same way.
            return curveBase.GetBoundingBox(plane, out box);
        }

        public static BoundingBox GetBoundingBox(this IEnumerable<PeldatroText> peldatroTexts, Plane plane)
        {
            BoundingBox boundingBox = BoundingBox.Empty;
            var inversePlane = Transform.PlaneToPlane(plane, Plane.WorldXY);

            foreach (var peldatroText in peldatroTexts)
            {
                if (peldatroText != null)
                {
                    boundingBox.Union(peldatroText.GetTextEntity().GetBoundingBox(inversePlane));
                }
            }

            //do invert

            Transform brepTransform;
            inversePlane.TryGetInverse(out brepTransform);
            boundingBox.Transform(brepTransform);

            return boundingBox;
        }
        /// <summary>
        /// Follows the same steps as the geometry overload with out Box, but measures each text's
        /// entity in the plane's frame.
        /// </summary>
        public static BoundingBox GetBoundingBox(this IEnumerable<PeldatroText> peldatroTexts, Plane plane, out Box box)
        {
            BoundingBox boundingBox = BoundingBox.Empty;
            var inversePlane = Transform.PlaneToPlane(plane, Plane.WorldXY);

            foreach (var peldatroText in peldatroTexts)
            {
                if (peldatroText != null)
                {
                    boundingBox.Union(peldatroText.GetTextEntity().GetBoundingBox(inversePlane));
                }
            }

            //do invert

            Transform brepTransform;
            inversePlane.TryGetInverse(out brepTransform);
            box = new Box(boundingBox);
            box.Transform(brepTransform);

            //try brep
            var brepBase = box.ToBrep();
            if (brepBase != null)
            {
                return brepBase.GetBoundingBox(plane, out box);
            }

            //try Curve
            var curveBase = CurveExtend.Rectangle3dTransform(boundingBox.GetRectangle3d(Plane.WorldXY), brepTransform).ToPolyline().ToPolylineCurve();
            return curveBase.GetBoundingBox(plane, out box);
        }

        /// <summary>
        /// Each segment can add up to three kinds of boxes: one for its Geometry, one for every
        /// non-null curve of its hatch, and one for its text entity.
        /// </summary>
        public static BoundingBox GetBoundingBox(this IEnumerable<Segment> segments)
        {
            BoundingBox boundingBox = BoundingBox.Empty;

            foreach (var segment in segments)
            {
                if (segment != null)
                {
                    if (segment.Geometry != null)
                    {
                        boundingBox.Union(segment.Geometry.GetBoundingBox(false));
                    }

                    if (segment.PeldatroHatch != null)
                    {
                        // A null Curves list jumps straight to the next segment, so this segment's
                        // PeldatroText is not added even when present.
                        if(segment.PeldatroHatch.Curves == null)
                        {
                            continue;
                        }

                        foreach (var curve in segment.PeldatroHatch.Curves)
                        {
                            if (curve != null)
                            {
                                boundingBox.Union(curve.GetBoundingBox(false));
                            }
                        }
                    }

                    if (segment.PeldatroText != null)
                    {
                        boundingBox.Union(segment.PeldatroText.GetTextEntity().GetBoundingBox(false));
                    }
                }
            }

            return boundingBox;
        }

        public static BoundingBox GetBoundingBox(this IEnumerable<Segment> segments, Plane plane)
        {
            BoundingBox boundingBox = BoundingBox.Empty;
            var inversePlane = Transform.PlaneToPlane(plane, Plane.WorldXY);

            foreach (var segment in segments)
            {
                // Nulls are skipped up front. The rest mirrors the overload without a plane,
                // except that every part is measured through inversePlane.
                if (segment == null)
                {
                    continue;
                }

                if (segment.Geometry != null)
                {
                    boundingBox.Union(segment.Geometry.GetBoundingBox(inversePlane));
                }

                if (segment.PeldatroHatch != null)
                {
                    // As in the overload without a plane, a hatch with null Curves also drops this
                    // segment's text.
                    if (segment.PeldatroHatch.Curves == null)
                    {
                        continue;
                    }

                    foreach (var curve in segment.PeldatroHatch.Curves)
                    {
                        if (curve != null)
                        {
                            boundingBox.Union(curve.GetBoundingBox(inversePlane));
                        }
                    }
                }

                if (segment.PeldatroText != null)
                {
                    boundingBox.Union(segment.PeldatroText.GetTextEntity().GetBoundingBox(inversePlane));
                }
            }

            //do invert

            Transform brepTransform;
            inversePlane.TryGetInverse(out brepTransform);
            // This is the same inverse step as in the geometry overload: the result is a
            // world-aligned box around the plane-oriented extent.
            boundingBox.Transform(brepTransform);

            return boundingBox;
        }

        /// <summary>
        /// Combines the segment walk with the Box steps used for geometries: a local union, an
        /// oriented Box, and then a Brep or a rectangle measured again in the plane.
        /// </summary>
        public static BoundingBox GetBoundingBox(this IEnumerable<Segment> segments, Plane plane, out Box box)
        {
            BoundingBox boundingBox = BoundingBox.Empty;
            var inversePlane = Transform.PlaneToPlane(plane, Plane.WorldXY);

            foreach (var segment in segments)
            {
                if (segment != null)
                {
                    if (segment.Geometry != null)
                    {
                        boundingBox.Union(segment.Geometry.GetBoundingBox(inversePlane));
                    }

                    if (segment.PeldatroHatch != null)
                    {
                        // Here too, a null Curves list skips this segment's text.
                        if(segment.PeldatroHatch.Curves == null)
                        {
                            continue;
                        }

                        foreach (var curve in segment.PeldatroHatch.Curves)
                        {
                            if (curve != null)
                            {
                                boundingBox.Union(curve.GetBoundingBox(inversePlane));
                            }
                        }
                    }

                    if (segment.PeldatroText != null)
                    {
                        boundingBox.Union(segment.PeldatroText.GetTextEntity().GetBoundingBox(inversePlane));
                    }
                }
            }

            //do invert

            Transform brepTransform;
            inversePlane.TryGetInverse(out brepTransform);
            box = new Box(boundingBox);
            box.Transform(brepTransform);

            //try brep
            var brepBase = box.ToBrep();
            if (brepBase != null)
            {
                // The out Box and the returned value both come from this library call.
                return brepBase.GetBoundingBox(plane, out box);
            }

            //try Curve
            var curveBase = CurveExtend.Rectangle3dTransform(boundingBox.GetRectangle3d(Plane.WorldXY), brepTransform).ToPolyline().ToPolylineCurve();
            return curveBase.GetBoundingBox(plane, out box);
        }
    }
}

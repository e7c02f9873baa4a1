/*
 * Base input for railings: property-window settings for style, heights, setbacks and unit sizes,
 * plus top-rail curves and ids that link a railing's ends to its neighbours. UpdateTopRailingCurve
 * joins this railing's end to the start of an upper railing. It writes the connection ids and
 * extension curves on both objects and rebuilds each TopRailingCurve from its RealTopRailingCurve
 * plus extensions. A zero id means the end is unlinked, and the Restore methods reset ids to zero.
 * Both railings need RealTopRailingCurve set, and an already-linked end also needs its matching
 * extend curve.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Geometry;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Input
{
    /// <summary>
    /// 栏杆
    /// </summary>
    [Serializable]
    public abstract class RailingBaseInputDto : LinearComponentBaseInputDTO
    {
        public override Discipline Discipline => Discipline.Architecture;

        [FieldAttribute(Label = "样式类型", AllowInput = true, ReadOnly = false, Options = new object[] { "玻璃栏杆", "格栅栏杆", "玻璃外置栏杆" }, DefaultValue = "玻璃栏杆")]
        public string? RailingPrototypeType { get; set; }

        [FieldAttribute(Label = "底标高", AllowInput = true, ReadOnly = false, DefaultValue = 50)]
        public override int BottomHeight { get; set; }

        [FieldAttribute(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = 900)]
        public override int Height { get; set; }
        public int Length { get; set; }

        [FieldAttribute(Label = "两侧回退距离", AllowInput = true, ReadOnly = false, DefaultValue = 100)]
        public virtual int BackOffSetLength { get; set; }

        /// <summary>
        /// UnitMaxLength starts at 1200, matching its attribute default; the other numeric settings
        /// start at 0.
        /// </summary>
        [FieldAttribute(Label = "单元最大长度", AllowInput = true, ReadOnly =false, DefaultValue = 1200)]
        public virtual int UnitMaxLength { get; set; } = 1200;

        [FieldAttribute(Label = "单元提升高度", AllowInput = true, ReadOnly = false, DefaultValue = 100)]
        public int UnitFromGround { get; set; }

        [FieldAttribute(Label = "单元距顶距离", AllowInput = true, ReadOnly = false, DefaultValue = 100)]
        public int UnitFromTop { get; set; }
        public Curve TopRailingCurve { get; set; }
        public Curve RealTopRailingCurve { get; set; }
        public Curve StartExtendCurve { get; set; }
        public Curve EndExtendCurve { get; set; }
        /// <summary>
        /// Zero means no neighbour at this end. UpdateTopRailingCurve sets EndPointConnectId here
        /// and StartPointConnectId on the upper railing.
        /// </summary>
        public long StartPointConnectId { get; set; } = 0;
        public long EndPointConnectId { get; set; } = 0;

        public void RestoreAll()
        {
            StartPointConnectId = 0;
            EndPointConnectId = 0;
        }

        /// <summary>
        /// RestoreTail clears the start link and RestoreFront clears the end link; the extend and
        /// top-rail curves are left as they were.
        /// </summary>
        public void RestoreTail()
        {
            StartPointConnectId = 0;
        }

        public void RestoreFront()
        {
            EndPointConnectId = 0;
        }
        /// <summary>
        /// Builds the joint from this railing's end to upRail's start: a level run, then a vertical
        /// section placed distance units along the plan direction of the end tangent.
        /// </summary>
        public void UpdateTopRailingCurve(RailingBaseInputDto upRail, int distance)
        {
            var endP = new Rhino.Geometry.Point3d(RealTopRailingCurve.PointAtEnd);
            var endV = new Vector3d(RealTopRailingCurve.TangentAtEnd);
            endV.Unitize();
            var startP = new Point3d(endP);
            // startP lies 100 units past the end along the end tangent. Projecting startP onto the
            // horizontal plane through endP gives the level plan direction onLineVector. Example:
            // tangent (0.6, 0, 0.8) gives startP = endP + (60, 0, 80) and onLineVector (1, 0, 0).
            startP.Transform(Rhino.Geometry.Transform.Translation(endV * 100));
            Plane plane = new Rhino.Geometry.Plane(endP, Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Vector3d.YAxis);
            Point3d onLinePoint = plane.ClosestPoint(startP);
            Vector3d onLineVector = onLinePoint - endP;
            onLineVector.Unitize();
            Line onLine = new Line(startP, onLineVector, 2000);

            Point3d plane2point = new Rhino.Geometry.Point3d(endP);//获得截面平面
            plane2point.Transform(Rhino.Geometry.Transform.Translation(onLineVector * distance));//移位目标栏杆
            Vector3d normal2vector = new Rhino.Geometry.Vector3d(onLineVector);//取得栏杆中心线方向，确定平面法向量
            // Rotating -90° about Z gives a horizontal vector at right angles to the plan
            // direction. With Z as the second axis, plane2 is a vertical section whose normal is
            // parallel to onLineVector.
            normal2vector.Rotate(-Math.PI / 2, Vector3d.ZAxis);
            Plane plane2 = new Rhino.Geometry.Plane(plane2point, normal2vector, Rhino.Geometry.Vector3d.ZAxis);//获得截面平面
            Point3d targetUpPoint = new Point3d(upRail.RealTopRailingCurve.PointAtStart);
            Vector3d targetVector = new Vector3d(upRail.RealTopRailingCurve.TangentAtStart);
            targetVector.Reverse();
            targetVector.Unitize();
            Point3d targetP = new Rhino.Geometry.Point3d(targetUpPoint);
            // targetLine runs from 1000 units behind upRail's start, against its start tangent, up
            // to the start point itself.
            targetP.Transform(Rhino.Geometry.Transform.Translation(targetVector * 1000));//移位目标栏杆
            Line targetLine = new Line(targetP, targetUpPoint);
            // If either line finds no intersection with plane2, nothing changes, including the
            // connection ids.
            if (Rhino.Geometry.Intersect.Intersection.LinePlane(onLine, plane2, out double aa) && Rhino.Geometry.Intersect.Intersection.LinePlane(targetLine, plane2, out double bb))//得到此栏杆绘制线与截面平面交点锤
            {
                Rhino.Geometry.Point3d i1P = onLine.PointAt(aa);
                Rhino.Geometry.Point3d i2P = targetLine.PointAt(bb);
                // i1P is where this rail's level run meets the section, and i0P takes i2P's plan
                // position at i1P's height. The joint runs startP, i1P, midPoint on this rail and
                // midPoint, i0P, i2P on the upper rail, so the two meet at midPoint.
                Point3d i0P = new Point3d(i2P.X, i2P.Y, i1P.Z);
                var midPoint= new Line(i0P, i1P).GetMidPoint();
                EndPointConnectId = upRail.Id;
                upRail.StartPointConnectId = Id;
                EndExtendCurve = new PolylineCurve(new List<Point3d> { startP, i1P, midPoint });
                RealTopRailingCurve.TryGetPolyline(out var ploy2);
                ploy2.Add(startP);
                ploy2.Add(i1P);
                ploy2.Add(midPoint);

                // When the start is already linked, the earlier start extension is put in front,
                // so TopRailingCurve keeps both joints; the upper railing appends its end
                // extension the same way.
                if (StartPointConnectId != 0)
                {
                    StartExtendCurve.TryGetPolyline(out Polyline startply2);
                    startply2.AddRange(ploy2);
                    ploy2 = startply2;
                }


                TopRailingCurve = new PolylineCurve(ploy2);

                upRail.StartExtendCurve = new PolylineCurve(new List<Point3d> { midPoint, i0P, i2P });
                upRail.RealTopRailingCurve.TryGetPolyline(out Polyline upPly);
                // Inserting at index 0 in reverse order leaves upPly starting with midPoint, i0P,
                // i2P before its original points.
                upPly.Insert(0, i2P);
                upPly.Insert(0, i0P);
                upPly.Insert(0, midPoint);
                if(upRail.EndPointConnectId != 0)
                {
                    upRail.EndExtendCurve.TryGetPolyline(out Polyline endPly);
                    upPly.AddRange(endPly);
                }
                upRail.TopRailingCurve = new PolylineCurve(upPly);

            }

        }


    }
}

/*
 * Geometry helpers for one straight flight, all working in the flight's Plane: Y is the run, Z the
 * rise and X the sideways direction. GenerateSkeletonLine builds the stepped profile, GenerateBody
 * sweeps it sideways into a Brep, and PlaneAtEnd puts a plane on the profile's last point.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Abstract;
using Peldatro.Common;
using static Peldatro.Common.PeldatroAutoMapper;
using Peldatro.Compute.SDK.Rhino;
using Peldatro.Geometry;
using Newtonsoft.Json;
using Rhino.Geometry;
using System.Linq;
using Rhino;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public partial class StraightFlightDTO
    {
        /// <summary>
        /// 获取梯段的骨架线（不包括栏杆侧的线）
        /// </summary>
        public Polyline GenerateSkeletonLine(int treadWidth,double risersHeight)
        {
            Polyline skeletonLine= new Polyline();
            Point3d startpoint = new Point3d(this.Plane.Origin);
            // The profile starts PreFlatLength along Y from the origin. The origin itself is never
            // added as a point, so the front flat shows up only as this offset.
            startpoint.Transform(Transform.Translation(this.Plane.YAxis * PreFlatLength));
            Point3d endPoint=new Point3d(startpoint);
            endPoint.Transform(Transform.Translation(Plane.ZAxis * risersHeight));
            skeletonLine.Add(startpoint);
            skeletonLine.Add(endPoint);
            // Each pass adds one tread and the next riser by shifting the first riser's two points
            // by i treads and i rises. For example, 3 risers with tread 300 and rise 150 give
            // (Y,Z) points (0,0), (0,150), (300,150), (300,300), (600,300), (600,450). A
            // RisersCount of 0 or 1 still leaves the first riser.
            for (int i = 1; i < this.RisersCount; i++)
            {
                Point3d pointLast = new Point3d(startpoint);
                Point3d pointNext = new Point3d(endPoint);
                Vector3d travel= Plane.YAxis*treadWidth+Plane.ZAxis* risersHeight;
                pointLast.Transform(Transform.Translation(travel*i));
                pointNext.Transform(Transform.Translation(travel * i));
                skeletonLine.Add(pointLast);
                skeletonLine.Add(pointNext);
            }
            Point3d endPoint2 = new Point3d(skeletonLine.Last);
            // The back flat runs along Y from the last riser top. With PostFlatLength 0, this
            // point repeats the previous one.
            endPoint2.Transform(Transform.Translation(Plane.YAxis * PostFlatLength));
            skeletonLine.Add(endPoint2);
            skeletonLine.MergeColinearSegments(0.01, true);
            return skeletonLine;
        }
        /// <summary>
        /// 生成梯段体
        /// </summary>
        public Brep GenerateBody(Polyline skeletonLine, int flightWidth,bool isAtRight)
        {
            // isAtRight picks the side: the profile is swept flightWidth along +X when true and
            // along -X otherwise.
            if (isAtRight)
            {
                var surface = SurfaceCompute.CreateExtrusion(new PolylineCurve(skeletonLine), this.Plane.XAxis * flightWidth);
                return surface.ToBrep();
            }
            else
            {
                var surface = SurfaceCompute.CreateExtrusion(new PolylineCurve(skeletonLine), -this.Plane.XAxis * flightWidth);
                return surface.ToBrep();
            }
        }
        /// <summary>
        /// 计算出梯段端部平面
        /// </summary>
        public Plane PlaneAtEnd(Polyline skeletonLine)
        {
            return new Plane(skeletonLine.Last, Plane.XAxis, Plane.YAxis);
        }
    }
}

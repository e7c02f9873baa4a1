/*
 * Base for commands that act on an opening leaf of the edited cladding shape. It passes true to
 * the surface command base and records the hovered face index as _openLeafIndex on each move. It
 * exposes the shape's input as an opening frame DTO. GetOpenDirection maps a picked point to an
 * opening direction from its position relative to the face outline's centre.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Geometry.Material;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.Graphics.Properties;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Documentation.Application.Contracts;
using Mapster;
using Newtonsoft.Json;
using Rhino.Collections;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Serilog;
using System;
using System.Collections.Generic;
using WinForms = System.Windows.Forms;

namespace Peldatro.Plugin.Graphics.Commands.Surface
{
    public abstract class OpenCommandBase : SurfaceCommandBase
    {
        /// <summary>
        /// Read again on each access. It is null when no shape is being edited or when the shape's
        /// input is not an OpeningFrameInputDTO.
        /// </summary>
        protected OpeningFrameInputDTO _openingFrameInput => Workspace.Instance.EditCladdingShape != null ? Workspace.Instance.EditCladdingShape.Shape.GetShapeInput() as OpeningFrameInputDTO : null;
        protected int _openLeafIndex { get; set; }
        protected List<Curve> _markLine { get; set; }
        protected override WinForms.Cursor Cursor => WinForms.Cursor.Current;
        protected bool _isListenDeleteEvent;

        public OpenCommandBase(bool listenDeleteEvent = false) : base(true)
        {
            _isListenDeleteEvent = listenDeleteEvent;
        }

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);
            if (_componentIndex.ComponentIndexType == ComponentIndexType.BrepFace)
            {
                // Left unchanged while the cursor is off a face, so it keeps the last hovered
                // face.
                _openLeafIndex = _componentIndex.Index;
            }
        }

        /// <summary>
        /// Builds a plane at the outline's centre whose X is world Z turned a quarter turn about
        /// the face normal and whose Y is world Z. It compares the angle of point-minus-centre with
        /// the angle of the outline's corner. Example: a 2 by 1 rectangle gives angleX = atan(0.5)
        /// ≈ 26.6°. The point is then Leftward above 153.4° from X and Rightward below 26.6°.
        /// Otherwise it is Upward above 116.6° from Y, Bottomward below 63.4°, and Rightward in
        /// between.
        /// </summary>
        protected virtual OpenDirection GetOpenDirection(BrepFace brepFace, Point3d point)
        {
            if (!brepFace.OuterLoop.To3dCurve().TryGetPolyline(out Polyline loopPolyline))
            {
                // A face whose outer loop is not a polyline defaults to Rightward.
                return OpenDirection.Rightward;
            }
            Point3d center = loopPolyline.CenterPoint();
            brepFace.ClosestPoint(center, out double u, out double v);
            Vector3d normal = brepFace.NormalAt(u, v);
            Vector3d v1 = point - center;
            Vector3d worldZ = Vector3d.ZAxis;
            Vector3d v2 = new Vector3d(worldZ);
            v2.Rotate(-Math.PI * 0.5, normal);
            Plane cp = new Plane(center, v2, worldZ);
            double angle = Vector3d.VectorAngle(v1, cp.XAxis);
            List<Point3d> pts = new List<Point3d>();
            foreach (var faceEdgeIndex in brepFace.AdjacentEdges())
            {
                BrepEdge edge = _brepObject.BrepGeometry.Edges[faceEdgeIndex];
                pts.Add(edge.PointAtStart);
            }
            Point3d closestPoint = new Point3d();
            foreach (var pt in loopPolyline)
            {
                cp.ClosestParameter(pt, out u, out v);
                // The first outline vertex with both plane coordinates positive is taken as the
                // corner that fixes angleX.
                if (u > 0 && v > 0)
                {
                    closestPoint = pt;
                    break;
                }
            }
            double angleX = Vector3d.VectorAngle(closestPoint - center, cp.XAxis);
            if (angle > Math.PI - angleX)
                return OpenDirection.Leftward;
            else if (angle < angleX)
                return OpenDirection.Rightward;
            else
            {
                angle = Vector3d.VectorAngle(v1, cp.YAxis);//y轴的夹角
                if (angle > Math.PI * 0.5 + angleX)
                    return OpenDirection.Upward;
                else if (angle < Math.PI * 0.5 - angleX)
                    return OpenDirection.Bottomward;
                else
                    return OpenDirection.Rightward;
            }
        }
    }
}

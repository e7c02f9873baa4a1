/*
 * Lets the user mark a face of an opening-frame Brep as a sliding leaf. On each pointer move the
 * hovered face becomes the leaf, GetOpenDirection picks the slide direction flags, and
 * GenerateMarkLine rebuilds red guide lines with arrowheads. OnGetPoint turns that state into a
 * SlideOpenInputDTO with a newly requested id. A face that IsMidFace finds between two coplanar
 * neighbours gets a two-way direction, and any other face falls back to the base rule. A workspace
 * delete event removes slide opens from the frame's input and output DTOs and commits the input.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Newtonsoft.Json;
using Rhino;
using Rhino.Geometry;
using Rhino.Input.Custom;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Peldatro.Plugin.Graphics.Commands.Surface
{
    public class SlideOpenCommand : OpenCommandBase
    {
        /// <summary>
        /// 命令名称
        /// </summary>
        public override string EnglishName => "SlideOpen";

        /// <summary>
        /// 面的可开窗方向
        /// </summary>
        private OpenDirection _direction { get; set; }

        /// <summary>
        /// The delete handler is subscribed for every instance but only acts when
        /// _isListenDeleteEvent is set.
        /// </summary>
        public SlideOpenCommand(bool isListenDeleteEvent = false) : base(isListenDeleteEvent)
        {
            Workspace.Instance.DeleteSlideOpen += Instance_DeleteSlideOpen;
        }

        /// <summary>
        /// Drops every slide open whose Id is in obj from the command input and from the edited
        /// cladding's output DTO, which must be an OpeningFrameOutputDTO, then commits the input.
        /// </summary>
        private async void Instance_DeleteSlideOpen(IShapeInput[] obj)
        {
            if (_isListenDeleteEvent)
            {
                if (_openingFrameInput != null)
                {
                    _openingFrameInput.SlideOpens.RemoveWhere(x => obj.Any(o => x.Id == o.Id));

                    (Workspace.Instance.EditCladdingShape.Shape as OpeningFrameOutputDTO).SlideOpens.RemoveWhere(x => obj.Any(o => x.Id == o.Id));

                    await Workspace.Instance.CommitInputAsync(_openingFrameInput, "add");
                }
            }
        }

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);

            if (_componentIndex.ComponentIndexType == ComponentIndexType.BrepFace)
            {
                Point3d point = e.CurrentPoint;

                // The leaf and direction are stored before GenerateMarkLine runs, because that
                // method reads the face through _openLeafIndex and the arrows through _direction.
                _openLeafIndex = _componentIndex.Index;

                BrepFace brepFace = _brepObject.BrepGeometry.Faces[_componentIndex.Index];

                _direction = GetOpenDirection(brepFace, point);

                GenerateMarkLine();

                foreach (var item in _markLine)
                {
                    e.Display.DrawCurve(item, System.Drawing.Color.Red);
                }
            }
        }

        /// <summary>
        /// 只存在一个顶面和一个底面(横向不可移动)或者只存在只存在两个相交面和两个侧面(横向可移动)
        /// 前者 面 相邻边 ->z轴(与范围方向一致) 和 竖直平面
        /// 后者 面 相邻边 -> 不符合上述情况
        /// 判断是否可以向侧面移动
        /// </summary>
        /// <param name="brepFace"></param>
        /// <returns></returns>
        private bool IsMidFace(BrepFace brepFace,out bool isVertical)
        {
            // Checks each edge of the face that is shared by exactly two faces whose normals at
            // (0,0) are parallel or opposite within 0.01 rad. The first such edge's start tangent
            // is kept. The next one whose tangent is parallel or opposite to it returns true, with
            // isVertical telling whether that tangent follows world Z. Example: a pane with
            // coplanar neighbours on its left and right has two such vertical edges, so the result
            // is true with isVertical true. With no matching pair the result is false.
            var curIndex = brepFace.AdjacentEdges();
            var middle = default(Vector3d);
            foreach (var i in curIndex)
            {
                var edge = _brepObject.BrepGeometry.Edges[i];
                var faces = edge.AdjacentFaces();
                if (faces.Length == 2)
                {
                    var face = _brepObject.BrepGeometry.Faces[faces.First()];
                    var afterFace = _brepObject.BrepGeometry.Faces[faces.Last()];
                    var facing = face.NormalAt(0, 0);
                    if (facing.IsParallelTo(afterFace.NormalAt(0, 0), 0.01) != 0)
                    {
                        if (middle == default)
                        {
                            middle = edge.EdgeCurve.TangentAtStart;
                        }
                        else
                        {
                            if (middle.IsParallelTo(edge.EdgeCurve.TangentAtStart, 0.01)!=0)
                            {
                                isVertical = middle.IsParallelTo(Vector3d.ZAxis, 0.01) != 0;
                                return true;
                            }
                        }
                    }
                }
            }
            isVertical = false;
            return false;
        }

        protected override OpenDirection GetOpenDirection(BrepFace brepFace, Point3d point)
        {
            // A mid face slides both ways along its shared edges: vertical shared edges give
            // Upward|Bottomward, and others give Leftward|Rightward.
            if (IsMidFace(brepFace,out var isVertical))
            {
                if (isVertical) return OpenDirection.Upward | OpenDirection.Bottomward;
                return OpenDirection.Leftward | OpenDirection.Rightward;
            }
            else
                return base.GetOpenDirection(brepFace, point);
        }

        protected override async void OnGetPoint(Point3d point)
        {
            // There is no hinge or separate arrow here. The mark line already carries the
            // arrowheads and goes into the DTO with the direction flags and leaf index from the
            // last hover.
            base.OnGetPoint(point);

            SlideOpenInputDTO slideOpenInput = new()
            {
                Id = (await PeldatroClientCommunication.HttpGetAsync<List<long>>("/sketch/Ids/nextId/1")).First(),

                OpeningFrameId = _openingFrameInput.Id,

                OpenLeafIndex = _openLeafIndex,

                Direction = _direction,

                MarkLine = this._markLine,
            };

            await Workspace.Instance.CreateEditSlideOpensAsync(slideOpenInput);
        }

        /// <summary>
        /// Assumes the face has exactly two vertical and two non-vertical edges. With fewer, no
        /// mark line is generated.
        /// </summary>
        public void GenerateMarkLine()
        {
            BrepFace brepFace = _brepObject.BrepGeometry.Faces[_openLeafIndex];

            List<BrepEdge> vertical = new(2);
            List<BrepEdge> horizontal = new(2);
            // IsParallelTo with its default tolerance returns 0 for an edge not along world Z.
            // Such edges go into vertical, and edges along or against Z go into horizontal.
            foreach (var edgeIndex in brepFace.AdjacentEdges())
            {
                var brepEdge = brepFace.Brep.Edges[edgeIndex];
                var edgeVector = brepEdge.PointAtEnd - brepEdge.PointAtStart;
                int r = edgeVector.IsParallelTo(Vector3d.ZAxis);
                if (r == 0)
                {
                    vertical.Add(brepEdge);
                }
                else
                {
                    horizontal.Add(brepEdge);
                }
            }


            //根据边的位置确定 生成平面的dir
            var u = brepFace.Domain(0);
            var v = brepFace.Domain(1);
            var ut = u.Mid;
            var vt = v.Mid;

            // The reference plane is centred at the face's mid-parameter point. Its X axis is
            // world Z rotated -90° about the normal there, and its Y axis is world Z.
            // ClosestParameter gives a point's coordinates along these two axes.
            var center = brepFace.PointAt(ut, vt);
            var normal = brepFace.NormalAt(ut, vt);

            var zAxis = Vector3d.ZAxis;
            var yAxis = new Vector3d(Vector3d.ZAxis);
            zAxis.Rotate(-System.Math.PI / 2, normal);
            Plane plane = new(center, zAxis, yAxis);

            // Past this check, only the first two edges of each list are used.
            if (horizontal.Count < 2 || vertical.Count < 2)
            {
                _markLine = new List<Curve>();
                return;
            }

            // The two horizontal edges are ordered by the plane X coordinate of their start
            // points, with edgeTop taking the smaller. The two vertical edges are ordered by plane
            // Y, with edgeLeft taking the smaller.
            var edgeTop = horizontal[0];
            var edgeBottom = horizontal[1];
            plane.ClosestParameter(edgeTop.EdgeCurve.PointAtStart, out var tTop, out _);
            plane.ClosestParameter(edgeBottom.EdgeCurve.PointAtStart, out var tBottom, out _);
            if (tTop > tBottom)
            {
                edgeTop = horizontal[1];
                edgeBottom = horizontal[0];
            }

            var edgeLeft = vertical[0];
            var edgeRight = vertical[1];
            plane.ClosestParameter(edgeLeft.PointAtStart, out _, out var yLeft);
            plane.ClosestParameter(edgeRight.PointAtStart, out _, out var yRight);
            if (yLeft > yRight)
            {
                edgeLeft = vertical[1];
                edgeRight = vertical[0];
            }
            var centetTop = (edgeTop.PointAtStart + edgeTop.PointAtEnd) / 2;
            var centerBottom = (edgeBottom.PointAtStart + edgeBottom.PointAtEnd) / 2;
            var centerLeft = (edgeLeft.PointAtStart + edgeLeft.PointAtEnd) / 2;
            var centerRight = (edgeRight.PointAtStart + edgeRight.PointAtEnd) / 2;

            _markLine = new List<Curve>();

            List<PolylineCurve> strokes = new(2);

            // Each direction bit set in _direction adds a line between two opposite edge midpoints
            // and an arrowhead at one end. The head's apex is that midpoint, and its arms sit 50
            // units back toward the other end and 50 to each side, so the tip points away from the
            // line. Example: Upward|Bottomward adds the same line twice with heads at both ends,
            // leaving four curves in _markLine.
            if ((((int)_direction) & ((int)OpenDirection.Upward)) > 0)
            {
                var markLine = new LineCurve(centetTop, centerBottom);
                _markLine.Add(markLine);

                var strokeLeft = new Point3d(centetTop);
                var strokeRight = new Point3d(centetTop);

                strokeLeft.Transform(Transform.Translation(50 * plane.XAxis + 50 * plane.YAxis));
                strokeRight.Transform(Transform.Translation(50 * plane.XAxis - 50 * plane.YAxis));
                strokes.Add(new PolylineCurve(new Point3d[] { strokeLeft, centetTop, strokeRight }));
            }
            if ((((int)_direction) & ((int)OpenDirection.Bottomward)) > 0)
            {
                var markLine = new LineCurve(centetTop, centerBottom);
                _markLine.Add(markLine);

                var strokeLeft = new Point3d(centerBottom);
                var strokeRight = new Point3d(centerBottom);

                strokeLeft.Transform(Transform.Translation(-50 * plane.XAxis + 50 * plane.YAxis));
                strokeRight.Transform(Transform.Translation(-50 * plane.XAxis - 50 * plane.YAxis));
                strokes.Add(new PolylineCurve(new Point3d[] { strokeLeft, centerBottom, strokeRight }));
            }

            if ((((int)_direction) & ((int)OpenDirection.Leftward)) > 0)
            {
                var markLine = new LineCurve(centerLeft, centerRight);
                _markLine.Add(markLine);

                var strokeLeft = new Point3d(centerLeft);
                var strokeRight = new Point3d(centerLeft);

                strokeLeft.Transform(Transform.Translation(-50 * plane.XAxis + 50 * plane.YAxis));
                strokeRight.Transform(Transform.Translation(50 * plane.XAxis + 50 * plane.YAxis));
                strokes.Add(new PolylineCurve(new Point3d[] { strokeLeft, centerLeft, strokeRight }));
            }

            if ((((int)_direction) & ((int)OpenDirection.Rightward)) > 0)
            {
                var markLine = new LineCurve(centerLeft, centerRight);
                _markLine.Add(markLine);

                var strokeLeft = new Point3d(centerRight);
                var strokeRight = new Point3d(centerRight);

                strokeLeft.Transform(Transform.Translation(-50 * plane.XAxis - 50 * plane.YAxis));
                strokeRight.Transform(Transform.Translation(50 * plane.XAxis - 50 * plane.YAxis));
                strokes.Add(new PolylineCurve(new Point3d[] { strokeLeft, centerRight, strokeRight }));
            }
            // Arrowheads are appended after all guide lines, so the lines come first in _markLine.
            _markLine.AddRange(strokes);
        }
    }
}

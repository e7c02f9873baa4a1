/*
 * Lets the user mark a face of an opening-frame Brep as a hinged leaf. While the pointer moves
 * over a face, OnMouseMove takes the face edge on the side that GetOpenDirection reports as the
 * hinge. GenerateMakline then builds a V-shaped line from the two far corners to the hinge
 * midpoint, and GenerateDirectionArrow adds an arrow along the face normal. OnGetPoint turns that
 * stored state into a SideOpenInputDTO with a newly requested id. A key press flips the
 * inward/outward direction of the pending placement and of selected existing side opens, then
 * commits the frame input. A workspace delete event removes side opens from both the input and
 * output DTOs.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Newtonsoft.Json;
using Rhino;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Peldatro.Plugin.Graphics.Commands.Surface
{
    public class SideOpenCommand : OpenCommandBase
    {
        /// <summary>
        /// 命令名称
        /// </summary>
        public override string EnglishName => "SideOpen";

        /// <summary>
        /// 铰轴的边索引
        /// </summary>
        private int _hingeAxisIndex { get; set; }

        /// <summary>
        /// Starts as Outward. GenerateDirectionArrow reads it to orient the arrow, the key handler
        /// flips it, and OnGetPoint copies it into each new SideOpenInputDTO.
        /// </summary>
        private OpenDirection _direction { get; set; } = OpenDirection.Outward;

        /// <summary>
        /// Holds the shaft and head curves from the last GenerateDirectionArrow call. It stays at
        /// its default until then, and keeps the previous hover's curves when no hinge edge is
        /// found.
        /// </summary>
        private List<Curve> _directionArrow { get; set; } = default;

        /// <summary>
        /// 定义节流时间
        /// </summary>
        private System.DateTime _lastTime = default;

        /// <summary>
        /// Every instance subscribes to the keyboard and side-open delete events; the delete
        /// handler only acts when _isListenDeleteEvent is set.
        /// </summary>
        public SideOpenCommand(bool isListenDeleteEvent = false) : base(isListenDeleteEvent)
        {
            RhinoApp.KeyboardEvent += RhinoApp_KeyboardEvent;
            Workspace.Instance.DeleteSideOpen += Instance_DeleteSideOpen;
        }

        /// <summary>
        /// Removes every side open whose Id appears in obj from the command's frame input and from
        /// the edited cladding's output DTO, then commits the input. EditCladdingShape.Shape must
        /// be an OpeningFrameOutputDTO, because the result of the as-cast is used directly.
        /// </summary>
        private async void Instance_DeleteSideOpen(IShapeInput[] obj)
        {
            if (_isListenDeleteEvent)
            {
                if (_openingFrameInput != null)
                {
                    _openingFrameInput.SideOpens.RemoveWhere(x => obj.Any(o => x.Id == o.Id));

                    (Workspace.Instance.EditCladdingShape.Shape as OpeningFrameOutputDTO).SideOpens.RemoveWhere(x => obj.Any(o => x.Id == o.Id));

                    await Workspace.Instance.CommitInputAsync(_openingFrameInput, "add");
                }
            }
        }

        private async void RhinoApp_KeyboardEvent(int key)
        {
            // A default _lastTime means no key has been handled yet, so the first press is never
            // throttled. After that, any press within 100 ms of the last handled one is dropped
            // before the key is even checked.
            if (_lastTime != default(System.DateTime))
            {
                var span = System.DateTime.Now - _lastTime;
                if (span.TotalMilliseconds < 100) return;
            }
            _lastTime = System.DateTime.Now;
            switch (key)
            {
                case 16://Shift键
                    {
                        OpeningFrameInputDTO openingFrameInput = null;
                        // With no placement in progress, the frame input comes from the cladding
                        // being edited and the pending direction is left alone. With one, the
                        // pending direction is flipped so the next hover and OnGetPoint use the
                        // new value.
                        if (_openingFrameInput == null)
                        {
                            if (Workspace.Instance.IsEditCladding)
                            {
                                openingFrameInput = Workspace.Instance.EditCladdingShape.Shape.GetShapeInput() as OpeningFrameInputDTO;
                            }
                        }
                        else
                        {
                            openingFrameInput = _openingFrameInput;
                            _direction = _direction == OpenDirection.Outward ? OpenDirection.Inward : OpenDirection.Outward;
                        }
                        IEnumerable<IShapeInput> selectSideOpens = Workspace.Instance.SelectedShapes.Where(x => x.ObjectType == PeldatroObjectType.SideOpen);

                        // Only side opens that are selected and whose Id also occurs in
                        // openingFrameInput.SideOpens are flipped. The input is committed once
                        // after the loop, even if no Id matched.
                        if (selectSideOpens.Any() && openingFrameInput != null)
                        {
                            foreach (var sideOpen in openingFrameInput.SideOpens)
                            {
                                if (selectSideOpens.Any(x => x.Id == sideOpen.Id))
                                {
                                    sideOpen.Direction = sideOpen.Direction == OpenDirection.Outward ? OpenDirection.Inward : OpenDirection.Outward;

                                    // Synced before GenerateDirectionArrow because that method
                                    // reads _direction to orient the arrow. The arrow is rebuilt
                                    // on the leaf face of SplitBody from the stored mark line.
                                    _direction = sideOpen.Direction;

                                    GenerateDirectionArrow(
                                        openingFrameInput.SplitBody.Faces[sideOpen.OpenLeafIndex],
                                        sideOpen.MarkLine.First());

                                    sideOpen.DirectionArrow = _directionArrow;

                                    // The old render object is replaced by one built from the
                                    // updated DTO. The output DTO must hold a side open with the
                                    // same Id, because First throws when none matches.
                                    Workspace.Instance.DeleteRenderObject(sideOpen.Id);
                                    await Workspace.Instance.CreateEditSideOpensAsync(sideOpen);

                                    (Workspace.Instance.EditCladdingShape.Shape as OpeningFrameOutputDTO)
                                        .SideOpens
                                        .First(x => x.Id == sideOpen.Id)
                                        .Direction = sideOpen.Direction;
                                }
                            }
                            await Workspace.Instance.CommitInputAsync(openingFrameInput, "add");
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);

            // Runs only while the hovered component is a Brep face. The hinge is picked from that
            // face's adjacent edges by the side GetOpenDirection reports for the pointer position.
            if (_componentIndex.ComponentIndexType == ComponentIndexType.BrepFace)
            {
                Point3d point = e.CurrentPoint;

                BrepFace brepFace = _brepObject.BrepGeometry.Faces[_componentIndex.Index];

                int[] brepEdgesIndex = brepFace.AdjacentEdges();

                OpenDirection openDir = GetOpenDirection(brepFace, point);
                // A face whose outer loop is not a polyline gets no preview for this pointer move.
                if (!brepFace.OuterLoop.To3dCurve().TryGetPolyline(out Polyline polyline))
                {
                    return;
                }

                Point3d center = polyline.CenterPoint();
                // 面的法向量
                var normal = brepFace.NormalAt(0, 0);
                var zAxis = Vector3d.ZAxis;
                // xplane's X axis is world Z rotated -90° about the face normal at (0,0), and its
                // Y axis is world Z. Each case below compares an edge's offset from the loop
                // centre with these axes.
                var yAxis = new Vector3d(zAxis);
                yAxis.Rotate(-System.Math.PI / 2, normal);
                Plane xplane = new Plane(center, yAxis, zAxis);

                // With no edge on the wanted side the index stays -1 and nothing is marked.
                int resultIndex = -1;
                // IsParallelTo returns 1 for the same direction, -1 for opposite and 0 otherwise,
                // within 0.01 rad. The offset runs from the centre to the edge's closest point.
                // Upward takes the first edge whose offset is opposite xplane.XAxis, and
                // Bottomward one along it. Rightward takes one along xplane.YAxis, and Leftward
                // one opposite it. A value that is none of these four, such as a combined flag,
                // falls to default.
                switch (openDir)
                {
                    case OpenDirection.Upward:
                        resultIndex = brepEdgesIndex.Where(i =>
                        {
                            BrepEdge brepEdge = _brepObject.BrepGeometry.Edges[i];
                            brepEdge.ClosestPoint(polyline.CenterPoint(), out var t);
                            var vector = brepEdge.PointAt(t) - polyline.CenterPoint();
                            if (vector.IsParallelTo(xplane.XAxis, 0.01) == -1)
                            {
                                return true;
                            }
                            return false;
                        }).DefaultIfEmpty(-1).First();
                        break;
                    case OpenDirection.Bottomward:
                        resultIndex = brepEdgesIndex.Where(i =>
                        {
                            BrepEdge brepEdge = _brepObject.BrepGeometry.Edges[i];
                            brepEdge.ClosestPoint(polyline.CenterPoint(), out var t);
                            var vector = brepEdge.PointAt(t) - polyline.CenterPoint();
                            if (vector.IsParallelTo(xplane.XAxis, 0.01) == 1)
                            {
                                return true;
                            }
                            return false;
                        }).DefaultIfEmpty(-1).First();
                        break;
                    case OpenDirection.Rightward:
                        resultIndex = brepEdgesIndex.Where(i =>
                        {
                            BrepEdge brepEdge = _brepObject.BrepGeometry.Edges[i];
                            brepEdge.ClosestPoint(polyline.CenterPoint(), out var t);
                            var vector = brepEdge.PointAt(t) - polyline.CenterPoint();
                            if (vector.IsParallelTo(xplane.YAxis, 0.01) == 1)
                            {
                                return true;
                            }
                            return false;
                        }).DefaultIfEmpty(-1).First();
                        break;
                    case OpenDirection.Leftward:
                        resultIndex = brepEdgesIndex.Where(i =>
                        {
                            BrepEdge brepEdge = _brepObject.BrepGeometry.Edges[i];
                            brepEdge.ClosestPoint(polyline.CenterPoint(), out var t);
                            var vector = brepEdge.PointAt(t) - polyline.CenterPoint();
                            if (vector.IsParallelTo(xplane.YAxis, 0.01) == -1)
                            {
                                return true;
                            }
                            return false;
                        }).DefaultIfEmpty(-1).First();
                        break;
                    default:
                        break;
                }
                // On a hit, the mark line and arrow are rebuilt for this face and drawn in red,
                // and the edge index is kept for OnGetPoint. On a miss, all three fields keep
                // their values from the last hit.
                if (resultIndex != -1)
                {
                    GenerateMakline(_brepObject.BrepGeometry.Faces[_componentIndex.Index],
                        _brepObject.BrepGeometry.Edges[resultIndex]);
                    GenerateDirectionArrow(_brepObject.BrepGeometry.Faces[_componentIndex.Index],
                        _markLine.First());
                    foreach (var item in _markLine.Union(_directionArrow))
                    {
                        e.Display.DrawCurve(item, System.Drawing.Color.Red);
                    }
                    _hingeAxisIndex = resultIndex;
                }
            }
        }

        /// <summary>
        /// 面中间的引导线，由铰链轴中点和距其最远的两个顶点组成
        /// </summary>
        /// <param name="openLeaf">开启的那块面</param>
        /// <param name="hingeAxis">铰链轴，取其中点作为引导线的中间点</param>
        private void GenerateMakline(BrepFace openLeaf, BrepEdge hingeAxis)
        {
            Point3d midPoint = hingeAxis.MidPoint();
            Point3d farthest = Point3d.Origin;
            Point3d secondFarthest = Point3d.Origin;

            var allEdgePoint = new List<Point3d>();
            // Each adjacent edge adds both of its end points, so shared corners appear twice in
            // the list.
            foreach (int adjacentIndex in openLeaf.AdjacentEdges())
            {
                BrepEdge adjacentEdge = _brepObject.BrepGeometry.Edges[adjacentIndex];

                allEdgePoint.Add(adjacentEdge.PointAtStart);

                allEdgePoint.Add(adjacentEdge.PointAtEnd);
            }

            double farthestDistance = 0;
            double secondDistance = 0;
            // Distances are measured after Round() on both points. The EpsilonEquals check, with
            // tolerance 1, stops a repeated copy of the farthest corner from also becoming the
            // second farthest. Example: a hinge from (0,0,0) to (0,0,2000) on a 1000-wide face
            // gives midPoint (0,0,1000). The two corners at x = 1000 are about 1414 away and the
            // hinge ends are 1000 away, so the line runs from one far corner through the hinge
            // midpoint to the other.
            foreach (Point3d point in allEdgePoint)
            {
                var length = midPoint.Round().DistanceTo(point.Round());
                if (farthestDistance < length)
                {
                    secondDistance = farthestDistance;
                    farthestDistance = length;
                    secondFarthest = farthest;
                    farthest = point;
                }
                else if (secondDistance < length && !farthest.EpsilonEquals(point, 1))
                {
                    secondDistance = length;
                    secondFarthest = point;
                }
            }
            // The result is a single three-point polyline with the hinge midpoint as its middle
            // vertex; GenerateDirectionArrow relies on that vertex order.
            _markLine = new List<Curve>
            {
                new PolylineCurve(new List<Point3d> { farthest, midPoint, secondFarthest })
            };
        }

        /// <summary>
        /// 绘制方向箭头
        /// </summary>
        /// <param name="openLeaf"></param>
        /// <param name="markLine"></param>
        private void GenerateDirectionArrow(BrepFace openLeaf, Curve markLine)
        {
            // The curves are built in a local list that shadows the field, and the list is
            // assigned to the field at the end.
            var _directionArrow = new List<Curve>();

            // middle is halfway between the two far corners, and midPoint is the polyline's second
            // vertex, the hinge midpoint. markLine must therefore be a polyline with at least two
            // vertices.
            var middle = (markLine.PointAtStart + markLine.PointAtEnd) / 2;

            markLine.TryGetPolyline(out Polyline result);

            Point3d midPoint = result[1];

            var perpendicular = openLeaf.NormalAt(0, 0);
            var calVector = new Vector3d(perpendicular);

            var midVector = midPoint - middle;
            midVector.Unitize();

            // The arrow plane's X axis is the face normal rotated -90° about world Z, and its Y
            // axis is the normal itself. Its origin sits 100 units from the corners' midpoint
            // toward the hinge. For Outward the plane is turned half a turn about world Z at its
            // origin, which reverses the horizontal parts of both axes, so the arrow points to the
            // other side of the face.
            perpendicular.Rotate(-System.Math.PI / 2, Vector3d.ZAxis);
            middle.Transform(Transform.Translation(midVector * 100));

            Plane plane = new(middle, perpendicular, calVector);
            if (_direction == OpenDirection.Outward)
            {
                plane.Rotate(System.Math.PI, Vector3d.ZAxis);
            }
            var p1 = new Point3d(middle);
            var p2 = new Point3d(middle);
            var p3 = new Point3d(middle);

            // The shaft is 200 units long along plane Y. The head is a V with its tip at the shaft
            // end and its arms reaching back to 150 along Y and 50 to either side along X.
            p1.Transform(Transform.Translation(plane.YAxis * 200));
            p2.Transform(Transform.Translation(plane.YAxis * 150 + plane.XAxis * 50));
            p3.Transform(Transform.Translation(plane.YAxis * 150 - plane.XAxis * 50));

            var lineCurve = new LineCurve(middle, p1);
            var lStroke = new PolylineCurve(new[] { p2, p1, p3 });

            _directionArrow.Add(lineCurve);
            _directionArrow.Add(lStroke);

            this._directionArrow = _directionArrow;
        }

        protected override async void OnGetPoint(Point3d point)
        {
            // Requests one new id over HTTP, then records the leaf index, hinge index, direction,
            // mark line and arrow left by the last hover. _openingFrameInput must already be set,
            // because its Id is read.
            base.OnGetPoint(point);

            SideOpenInputDTO sideOpenInput = new()
            {
                Id = (await PeldatroClientCommunication.HttpGetAsync<List<long>>("/sketch/Ids/nextId/1")).First(),

                OpenLeafIndex = _openLeafIndex,

                HingeAxisIndex = this._hingeAxisIndex,

                Direction = this._direction,

                OpeningFrameId = _openingFrameInput.Id,

                MarkLine = _markLine,

                DirectionArrow = this._directionArrow
            };

            await Workspace.Instance.CreateEditSideOpensAsync(sideOpenInput);
        }
    }
}

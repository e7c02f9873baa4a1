/*
 * Builds dimension lines from a furniture or water-appliance placement to the walls of the room it
 * sits in, and moves the placement when the user types a new distance. AddAnnotationLines reads
 * the sketch's plane, finds each room on the current typical floor that contains the plane origin,
 * and casts a ray along the plane's -Y axis to the nearest boundary edge. It then emits four lines
 * in a fixed order: depth to that edge, right gap, left gap, and the object's own width.
 * GetNextAnnotationEditIndex walks these indices, and OnFinishInput uses the selected index to
 * pick the axis along which the plane is shifted.
 */
using System;
using System.Linq;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.Controller;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;

namespace Peldatro.Plugin.Architecture.Controller
{
    public class FurnitureAndWaterApplianceController : ControllerBase
    {
        /// <summary>
        /// Index into AnnotateLines of the line being edited; -1 means none is selected.
        /// </summary>
        public int _currentAnnotationIndex = -1;
        /// <summary>
        /// Object width along the plane's X axis. The first constructor leaves it at 0, so the
        /// width line collapses to the origin and both gap lines start there.
        /// </summary>
        private int _length;
        
        public FurnitureAndWaterApplianceController(SketchBaseInputDto inputDto) : base(inputDto)
        {
        }

        public FurnitureAndWaterApplianceController(SketchBaseInputDto inputDto, int length) 
            : base(inputDto)
        {
            _length = length;
        }

        public override void AddAnnotationLines()
        {
            Point3d originPoint = new Point3d();
            Vector3d xAxis = new Vector3d();
            Vector3d yAxis = new Vector3d();
            Vector3d zAxis = new Vector3d();
            if (AnnotatedSketch is FurnitureBaseInputDto furnitureBaseInputDto)
            {
                originPoint = furnitureBaseInputDto.Plane.Origin;
                xAxis = furnitureBaseInputDto.Plane.XAxis;
                yAxis = furnitureBaseInputDto.Plane.YAxis;
                zAxis = furnitureBaseInputDto.Plane.ZAxis;
            }
            else if (AnnotatedSketch is WaterApplianceBaseInputDto waterApplianceBaseInputDto)
            {
                originPoint = waterApplianceBaseInputDto.Plane.Origin;
                xAxis = waterApplianceBaseInputDto.Plane.XAxis;
                yAxis = waterApplianceBaseInputDto.Plane.YAxis;
                zAxis = waterApplianceBaseInputDto.Plane.ZAxis;
            }
            
            

            // Guards against an unrelated sketch type, where the origin and axes above stay at
            // their zero defaults.
            if (AnnotatedSketch is WaterApplianceBaseInputDto || AnnotatedSketch is FurnitureBaseInputDto)
            {
                var curFloorId = Workspace.Instance.CurrentTypicalFloor.Id;

                var rooms = Workspace.Instance.Shapes.OfType<RoomOutputDto>()
                    .Where(x => x.Name != "外轮廓" && x.TypicalFloorId == curFloorId).ToList();

                // 首先寻找出点位所在的房间
                if (rooms.Count > 0)
                {
                    foreach (var room in rooms)
                    {
                        // Uses a tolerance of 1.0, so an origin lying on the boundary counts as
                        // inside. Each room that passes this test adds its own set of four lines.
                        if (room.Boundary.Contains(originPoint, Plane.WorldXY, 1.0) !=
                            PointContainment.Outside)
                        {
                            // 做个深拷贝，否则会影响绘制的房间的边界线形
                            var boundary = room.Boundary.DeepClone();
                            // Forces a counterclockwise boundary so that the From and To ends of
                            // the hit segment come in a consistent order, which the two
                            // X-direction gap distances below rely on.
                            if (boundary.ClosedCurveOrientation() == CurveOrientation.Clockwise)
                            {
                                boundary.Reverse();
                            }

                            // 计算房间的bbox大小，拿他来作为偏移射线的长度
                            var bbox = boundary.GetBoundingBox(false);
                            // The origin lies inside the room, so the bounding-box diagonal is at
                            // least as long as any distance to the room's edges. This guarantees
                            // the ray reaches the boundary.
                            var dis = bbox.Max.DistanceTo(bbox.Min);
                            // 计算偏移的射线
                            var movePt = new Point3d(originPoint);
                            movePt.Transform(Transform.Translation(yAxis * -dis));
                            var offSetLine = new Line(originPoint, movePt);

                            // 偏移射线与房间边界线的交点距物件原点的距离最小值
                            int minDis = int.MaxValue;
                            // 相交线
                            Line secLine = new Line();
                            // 相交点到相交线终点的距离
                            int disToSecLTo = 0;
                            // 相交点到相交线起点的距离
                            int disToSecLFrom = 0;
                            if (boundary.TryGetPolyline(out var boundaryPoly))
                            {
                                // A closed polyline repeats its first point at the end, so Count -
                                // 1 segments cover every edge.
                                for (var i = 0; i < boundaryPoly.Count - 1; i++)
                                {
                                    var seg = new Line(boundaryPoly[i], boundaryPoly[i + 1]);
                                
                                    // 做交线判断
                                    if (Intersection.LineLine(offSetLine, seg, out var p1, out var p2)
                                        && p1 >= 0 && p1 <= 1 && p2 >= 0 && p2 <= 1)
                                    {
                                        var pt = offSetLine.PointAt(p1);
                                        double curDis = originPoint.DistanceTo(pt);
                                        if (curDis < minDis)
                                        {
                                            // Stored rounded to whole units. For example, a hit
                                            // 1234.6 away is stored as 1235.
                                            minDis = (int)Math.Round(curDis);
                                            secLine = seg;
                                            // 交点到交线起点终点的距离
                                            disToSecLTo = (int)Math.Round(pt.DistanceTo(seg.To));
                                            disToSecLFrom = (int)Math.Round(pt.DistanceTo(seg.From));
                                        }
                                    }
                                }

                                // If no edge is hit, no lines are added for this room.
                                if (minDis != int.MaxValue)
                                {
                                    if (secLine.IsValid)
                                    {
                                        Point3d point3d1, point3d2;
                                        Point3d point3d4 = new Point3d(originPoint);
                                        point3d1 = point3d2 = point3d4;
                                        point3d1.Transform(Transform.Translation(-yAxis * minDis));
                                        point3d2.Transform(Transform.Translation(xAxis * disToSecLTo));
                                        point3d4.Transform(Transform.Translation(-xAxis * disToSecLFrom));

                                        Point3d point3d5 = new Point3d(originPoint);
                                        // Evaluated as (xAxis * _length) / 2 in floating point, so
                                        // an odd length keeps its half unit. For example, a length
                                        // of 901 puts the ends 450.5 each side.
                                        point3d5.Transform(Transform.Translation(xAxis * _length/2));
                                        Point3d point3d6 = new Point3d(originPoint);
                                        point3d6.Transform(Transform.Translation(-xAxis * _length/2));
                                        // The order matters: 0 is depth, 1 is the +X gap, 2 is the
                                        // -X gap, and 3 is the width. Both
                                        // GetNextAnnotationEditIndex and OnFinishInput depend on
                                        // these positions.
                                        AnnotateLines.Add(new Line(originPoint, point3d1));
                                        AnnotateLines.Add(new Line(point3d5, point3d2));
                                        AnnotateLines.Add(new Line(point3d6, point3d4));
                                        AnnotateLines.Add(new Line(point3d5, point3d6));


                                    }


                                    
                                }
                            }
                        }
                    }
                }
            }

        }

        public override void CancelAnnotation() { }

        public override void SetCurrentAnnotationEditIndex(int idx)
        {
            _currentAnnotationIndex = idx;
        }

        /// <summary>
        /// Skips index 3, the width line. Starting from -1 with four lines, successive calls yield
        /// 0, 1 and 2, then reach 4 and return false with the index reset to -1.
        /// </summary>
        public override bool GetNextAnnotationEditIndex(out int idx)
        {
            _currentAnnotationIndex+=1;
            if (_currentAnnotationIndex == 3)
            {
                _currentAnnotationIndex += 1;
            }
            if (_currentAnnotationIndex >= AnnotateLines.Count)
            {
                idx = 0;
                _currentAnnotationIndex = -1;
                return false;
            }

            idx = _currentAnnotationIndex;
            return true;
        }

        public override void OnFinishInput(int val)
        {
            if (_currentAnnotationIndex < 0 || _currentAnnotationIndex >= AnnotateLines.Count) return;
            
            var line = AnnotateLines[_currentAnnotationIndex];
            // Positive when the typed value is shorter than the current line. For example, a line
            // of 1000 with 800 typed gives 200.
            int offset = (int)Math.Round(line.Length) - val;
            if (AnnotatedSketch is FurnitureBaseInputDto furnitureBaseInputDto)
            {
                // Plane is a struct, so the translated copy must be assigned back to the DTO for
                // the move to take effect.
                var plane = new Plane(furnitureBaseInputDto.Plane);
                if (_currentAnnotationIndex == 0)
                {
                    // Moves along -Y toward the hit edge by the offset, so the depth line becomes
                    // the typed length. With the example above, the plane moves 200 closer.
                    plane.Translate(-plane.YAxis * offset);
                }
                else if (_currentAnnotationIndex == 1)
                {
                    // Moving along +X by the offset shortens or lengthens the right gap to the
                    // typed value.
                    plane.Translate(plane.XAxis * offset);
                }
                else if (_currentAnnotationIndex == 2)
                {
                    plane.Translate(-plane.XAxis * offset);
                }
                // Index 3, set only through SetCurrentAnnotationEditIndex, matches no branch, so
                // the plane is written back unchanged.
                furnitureBaseInputDto.Plane = plane;
            }
            else if (AnnotatedSketch is WaterApplianceBaseInputDto waterApplianceBaseInputDto)
            {
                var plane = new Plane(waterApplianceBaseInputDto.Plane);
                if (_currentAnnotationIndex == 0)
                {
                    plane.Translate(-plane.YAxis * offset);
                }
                else if (_currentAnnotationIndex == 1)
                {
                    plane.Translate(plane.XAxis * offset);
                }
                else if (_currentAnnotationIndex == 2)
                {
                    plane.Translate(-plane.XAxis * offset);
                }
                waterApplianceBaseInputDto.Plane = plane;
            }
        }
    }
}

/*
 * Places an elevator landing inside a room named "电梯井" on a typical floor and draws its plan
 * outlines. The Find* queries must load room, station and wall-opening lists from
 * Workspace.Instance.Shapes first, because ConfirmRoom and its helpers read only those lists.
 * ConfirmRoom then picks the room under the point, rejects rooms that already have a landing or do
 * not line up with shafts on other floors, may adopt an elevator instance found on an aligned
 * floor, and derives the placement plane. Build draws door, car and counterweight shapes on that
 * plane and plans wall openings. The input is committed either from UpdateInputs or after a point
 * pick in OnGetPoint.
 */
using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using static Peldatro.Plugin.UI.UserControls.Navigations;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Elevator;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Sketch.UI.UserControls;
using Microsoft.Win32;
using Newtonsoft.Json;
using Rhino;
using Rhino.Collections;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Elevator
{
    /// <summary>
    /// 电梯层站
    /// </summary>
    public class ElevatorFloor : ElevatorFloorBase
    {
        protected override bool _needGetPoint => true;
        /// <summary>
        /// Input is cast to ElevatorFloorInputDTO throughout; any other IShapeInput type would make
        /// those casts return null.
        /// </summary>
        public override IShapeInput Input { get; set; } = new ElevatorFloorInputDTO();

        public ElevatorFloor() : base() { }
        #region 核心属性

        /// <summary>
        /// Snapshot of every "电梯井" room on all typical floors, used for vertical alignment and
        /// instance matching; it is only as fresh as the last FindAllFloorElevatorRooms call.
        /// </summary>
        public List<RoomOutputDto> AllElevatorRooms { get; set; }
        /// <summary>
        /// The "电梯井" rooms of the floor being built; ConfirmRoom searches only these for the room
        /// that contains the point.
        /// </summary>
        public List<RoomOutputDto> CurElevatorRooms { get; set; }
        /// <summary>
        /// Landings on every floor; used to match an existing elevator instance and to check that
        /// instance names are unique across instances.
        /// </summary>
        public List<ElevatorFloorOutputDTO> AllFloorStations { get; set; }
        /// <summary>
        /// Landings of the floor being built; RoomHasElevator checks these to stop a second landing
        /// in the same room.
        /// </summary>
        public List<ElevatorFloorOutputDTO> CurFloorStations { get; set; }

        /// <summary>
        /// Wall openings of the floor being built; UpdateWallOpenings searches them for an opening
        /// this input already owns.
        /// </summary>
        public List<WallOpeningOutputDTO> CurFloorWallOpenings { get; set; }
        public RoomOutputDto ActiveRoom { get; set; }

        private WaitStaus Status { get; set; }
        private bool IsFirstAdd { get; set; }

        private Vector3d MasterDirection { get; set; }

        private long ElevatorInstanceId { get; set; }
        #endregion
        public override string EnglishName => "ElevatorFloor";

        #region 框架方法及辅助
        /// <summary>
        /// Batch entry point: the all-floor lists are loaded once, but the per-floor lists are
        /// reloaded for each input because inputs may belong to different typical floors.
        /// </summary>
        public override void UpdateInputs(params KeyValuePair<IShapeInput, (string Type, object Message)>[] shapeInputs)
        {
            FindAllFloorElevatorRooms();
            FindAllFloorElevators();
            bool success = true;
            foreach (var item in shapeInputs)
            {
                FindCurFloorElevatorRooms(((SketchBaseInputDto)item.Key).TypicalFloorId);
                FindCurFloorElevators(((SketchBaseInputDto)item.Key).TypicalFloorId);
                FindCurFloorWallOpenings(((SketchBaseInputDto)item.Key).TypicalFloorId);
                // Build replaces Input with item.Key, so each pass validates and draws that input
                // on its own.
                Build(item.Key);

                // The first input that fails stops the loop; nothing is committed unless every
                // input built without error.
                if (this.ErrorMsg != null)
                {
                    success = false;
                    break;
                }
            }
            if (success)
            {
                // All inputs are committed together in one call.
                Workspace.Instance.CommitInputAsync(shapeInputs.Select(x => x.Key).ToArray(), "add", "input");
            }
            else
            {
                Log.Error(this.ErrorMsg);
            }
        }
        /// <summary>
        /// Interactive rebuild: the preview list is cleared even on failure, so an input that fails
        /// to build shows no stale outlines.
        /// </summary>
        public override void Build()
        {
            Build(Input);
            _previewGeometries.Clear();

            if (this.ErrorMsg == null)
            {
                var input = Input as ElevatorFloorInputDTO;
                _previewGeometries.AddRange(input.DoorShapes);
                _previewGeometries.AddRange(input.MainBodyShapes);
            }
        }
        /// <summary>
        /// ErrorMsg is reset first so that a failure left from an earlier build does not block this
        /// one; every later check sets it again when it fails.
        /// </summary>
        public override void Build(IShapeInput input)
        {
            ErrorMsg = null;
            Input = input;
            if (ConfirmRoom())
            {
                var dto = input as ElevatorFloorInputDTO;
                dto.DoorShapes.Clear();
                dto.MainBodyShapes.Clear();
                // The car door, drawn with isCardoor true, is always present; the landing door
                // below is added only when OpenDirection contains "前侧".
                dto.DoorShapes.Add(GenerateDoorShape(dto, true));

                if (dto.OpenDirection.Contains("前侧"))
                {
                    dto.DoorShapes.Add(GenerateDoorShape(dto, false));
                }

                // Adds two curves, the car outline and the cross over the car, and then one
                // counterweight rectangle.
                dto.MainBodyShapes.AddRange(GenerateCarShape(dto));
                dto.MainBodyShapes.Add(GenerateCounterweights(dto));

                // Wall openings are planned here only for saved inputs (Id > 0); for a new input
                // they are planned in OnGetPoint after the point is accepted.
                if (Input.Id > 0)
                {
                    UpdateWallOpenings();
                }
            }
        }

        /// <summary>
        /// The wall-opening lists are cleared before validation so a new command run does not
        /// inherit IDs queued by the last one.
        /// </summary>
        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);
            ClearList();

            if (IsReadyChooseRoom())
            {
                // These lists are loaded before any point is taken, because ConfirmRoom reads them
                // during picking.
                FindAllFloorElevatorRooms();
                FindCurFloorElevatorRooms(Workspace.Instance.CurrentTypicalFloor.Id);
                FindCurFloorElevators(Workspace.Instance.CurrentTypicalFloor.Id);
                FindAllFloorElevators();
                FindCurFloorWallOpenings(Workspace.Instance.CurrentTypicalFloor.Id);
                _stopGetPoint = false;
            }
            else
            {
                Log.Information(ErrorMsg);
                // On failure the message is only logged and _stopGetPoint is set true, the same
                // flag OnGetPoint sets after a successful commit.
                _stopGetPoint = true;
            }
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            // Nothing more happens unless the base class reports a successful pick.
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess)
            {
                return;
            }

            // Wall openings are planned before the commit, so the committed input carries its new
            // or deleted opening lists.
            UpdateWallOpenings();
            if (string.IsNullOrWhiteSpace(ErrorMsg))
            {
                _stopGetPoint = true;
                Workspace.Instance.CommitInputAsync(Input, "add", "input");
                return;
            }

            // On error the message is logged and _stopGetPoint is left as it is.
            Log.Error(ErrorMsg);
        }

        /// <summary>
        /// Counterweight rectangle, DoorWidth wide and 150 deep, in plane coordinates (X along the
        /// shaft wall, Y into the shaft). Its near edge lies 200 beyond the car outline's far edge
        /// at Y = 290 + CarDepth. Example: DoorWidth 900, CarDepth 1400 gives X from -450 to 450
        /// and Y from 1890 to 2040.
        /// </summary>
        private Curve GenerateCounterweights(ElevatorFloorInputDTO dto)
        {
            var xAxis = dto.Plane.XAxis;
            var yAxis = dto.Plane.YAxis;
            var polyPoints = new List<Point3d>();

            //第一点
            var firstPoint = new Point3d(dto.Plane.Origin);
            // Starts at the right corner (+DoorWidth/2) of the near edge and goes round the
            // rectangle; the fifth point repeats the first to close it.
            firstPoint.Transform(Transform.Translation(yAxis * (290 + dto.CarDepth + 200) + xAxis * dto.DoorWidth * 0.5));
            polyPoints.Add(firstPoint);

            //第二点
            var secondPt = new Point3d(firstPoint);
            secondPt.Transform(Transform.Translation(yAxis * 150));
            polyPoints.Add(secondPt);

            //第三点
            var thirdPt = new Point3d(secondPt);
            thirdPt.Transform(Transform.Translation(-xAxis * dto.DoorWidth));
            polyPoints.Add(thirdPt);

            //第四个
            var fourthPt = new Point3d(thirdPt);
            fourthPt.Transform(Transform.Translation(-yAxis * 150));
            polyPoints.Add(fourthPt);

            //第五点
            polyPoints.Add(firstPoint);

            return new PolylineCurve(polyPoints);
        }

        /// <summary>
        /// Car plan as a single polyline: an outer ring 50 larger than the car on each side, joined
        /// at the door gap to the inner car rectangle. Example: CarWidth 1600, DoorWidth 900,
        /// CarDepth D. The outer ring runs X -850..850, Y 190..290+D. The inner car runs X
        /// -800..800, Y 240..240+D. Both are open between X -450 and 450, where the points step
        /// across the 50 gap.
        /// </summary>
        private List<Curve> GenerateCarShape(ElevatorFloorInputDTO dto)
        {
            var xAxis = dto.Plane.XAxis;
            var yAxis = dto.Plane.YAxis;
            var polyPoints = new List<Point3d>();
            //第一点
            var firstPoint = new Point3d(dto.Plane.Origin);
            firstPoint.Transform(Transform.Translation(yAxis * 190 + xAxis * dto.DoorWidth * 0.5));
            polyPoints.Add(firstPoint);

            //第二点
            var secondPt = new Point3d(firstPoint);
            // (CarWidth - DoorWidth + 100) / 2 is the reach from the door jamb to the outer side
            // wall; with 1600 and 900 that is 400, ending at X 850.
            secondPt.Transform(Transform.Translation(xAxis * (dto.CarWidth - dto.DoorWidth + 100) * 0.5));
            polyPoints.Add(secondPt);

            //第三点
            var thirdPt = new Point3d(firstPoint);
            thirdPt.Transform(Transform.Translation(xAxis * (dto.CarWidth - dto.DoorWidth + 100) * 0.5 + yAxis * (dto.CarDepth + 100)));
            polyPoints.Add(thirdPt);

            //第四点
            var fourthPt = new Point3d(firstPoint);
            // Going left from the right jamb by DoorWidth + 50 + (CarWidth - DoorWidth) / 2
            // reaches the outer left wall; with the numbers above that is 450 - 1300 = -850.
            fourthPt.Transform(Transform.Translation(-xAxis * (dto.DoorWidth + 50 + (dto.CarWidth - dto.DoorWidth) * 0.5) + yAxis * (dto.CarDepth + 100)));
            polyPoints.Add(fourthPt);

            //第五点
            var fifthPt = new Point3d(firstPoint);
            fifthPt.Transform(Transform.Translation(-xAxis * (dto.DoorWidth + 50 + (dto.CarWidth - dto.DoorWidth) * 0.5)));
            polyPoints.Add(fifthPt);

            //第六点
            var sixthPt = new Point3d(firstPoint);
            sixthPt.Transform(Transform.Translation(-xAxis * dto.DoorWidth));
            polyPoints.Add(sixthPt);

            //第七点
            var seventhPt = new Point3d(sixthPt);
            seventhPt.Transform(Transform.Translation(yAxis * 50));
            polyPoints.Add(seventhPt);

            //第八点
            var eighthPt = new Point3d(seventhPt);
            eighthPt.Transform(Transform.Translation(-xAxis * (dto.CarWidth - dto.DoorWidth) * 0.5));
            polyPoints.Add(eighthPt);

            //第九点
            var ninthPt = new Point3d(eighthPt);
            ninthPt.Transform(Transform.Translation(yAxis * dto.CarDepth));
            polyPoints.Add(ninthPt);

            //第十点
            var tenthPt = new Point3d(ninthPt);
            tenthPt.Transform(Transform.Translation(xAxis * dto.CarWidth));
            polyPoints.Add(tenthPt);

            //第十一点
            var eleventhPt = new Point3d(tenthPt);
            eleventhPt.Transform(Transform.Translation(-yAxis * dto.CarDepth));
            polyPoints.Add(eleventhPt);

            //第十二点
            var twelvethPt = new Point3d(eleventhPt);
            twelvethPt.Transform(Transform.Translation(-xAxis * (dto.CarWidth - dto.DoorWidth) * 0.5));
            polyPoints.Add(twelvethPt);

            //第十三点
            var thirteenthPt = new Point3d(twelvethPt);
            thirteenthPt.Transform(Transform.Translation(-yAxis * 50));
            polyPoints.Add(thirteenthPt);

            //第十四点
            var fourteenthPt = new Point3d(thirteenthPt);
            fourteenthPt.Transform(Transform.Translation(-xAxis * dto.DoorWidth));
            // The last point returns to the left jamb of the outer ring at Y 190, so the curve
            // ends at the door gap and is not closed.
            polyPoints.Add(fourteenthPt);

            var curve = new PolylineCurve(polyPoints);

            // The second curve uses the inner car corners (±CarWidth/2, Y 240..240+CarDepth). The
            // point order near-right, far-left, far-right, near-left draws both diagonals joined
            // along the far edge.
            var balanceFist = new Point3d(dto.Plane.Origin);
            balanceFist.Transform(Transform.Translation(yAxis * 240 + xAxis * dto.CarWidth * 0.5));

            var balanceSecondPt = new Point3d(balanceFist);
            balanceSecondPt.Transform(Transform.Translation(yAxis * dto.CarDepth));

            var balanceThirdPt = new Point3d(dto.Plane.Origin);
            balanceThirdPt.Transform(Transform.Translation(yAxis * 240 + -xAxis * dto.CarWidth * 0.5));

            var balanceFourthPt = new Point3d(balanceThirdPt);
            balanceFourthPt.Transform(Transform.Translation(yAxis * dto.CarDepth));

            var balanceCurve = new PolylineCurve(new List<Point3d> { balanceFist, balanceFourthPt, balanceSecondPt, balanceThirdPt });

            return new List<Curve>
            {
                curve,
                balanceCurve
            };

        }

        /// <summary>
        /// Door leaves as one polyline of two half-door rectangles that share the centre line. Each
        /// is DoorWidth/2 wide and 50 deep, starting 30 from the wall edge. The car door is the
        /// same shape moved 80 further into the shaft, so it spans Y 110..160 and the landing door
        /// spans Y 30..80.
        /// </summary>
        private PolylineCurve GenerateDoorShape(ElevatorFloorInputDTO dto, bool isCardoor)
        {
            var first = new Point3d(dto.Plane.Origin);
            first.Transform(Transform.Translation(dto.Plane.YAxis * 30));
            var ptList = new List<Point3d> { first };
            var second = new Point3d(first);
            second.Transform(Transform.Translation(dto.Plane.XAxis * dto.DoorWidth * 0.5));
            ptList.Add(second);
            var third = new Point3d(first);
            third.Transform(Transform.Translation(dto.Plane.XAxis * dto.DoorWidth * 0.5 + dto.Plane.YAxis * 50));
            ptList.Add(third);
            var fourthPt = new Point3d(first);
            fourthPt.Transform(Transform.Translation(dto.Plane.YAxis * 50));
            ptList.Add(fourthPt);
            // The path returns to the centre point before drawing the left half, so both halves
            // start from the same line.
            ptList.Add(first);
            var fifthPt = new Point3d(first);
            fifthPt.Transform(Transform.Translation(-dto.Plane.XAxis * dto.DoorWidth * 0.5));
            ptList.Add(fifthPt);
            var sixthPt = new Point3d(first);
            sixthPt.Transform(Transform.Translation((-dto.Plane.XAxis * dto.DoorWidth * 0.5) + (dto.Plane.YAxis * 50)));
            ptList.Add(sixthPt);
            var seventhPt = new Point3d(first);
            seventhPt.Transform(Transform.Translation(dto.Plane.YAxis * 50));
            ptList.Add(seventhPt);
            var doorShape = new PolylineCurve(ptList);
            if (isCardoor)
            {
                doorShape.Translate(dto.Plane.YAxis * 80);
            }
            return doorShape;
        }

        /// <summary>
        /// Checks that run before picking. It loads the prototypes, defaults to the first prototype
        /// when no name is set, and resets the instance id to 0 so that each run starts as a new
        /// instance. It also needs at least one "电梯井" room on the current floor. If Input is not an
        /// ElevatorFloorInputDTO it returns false and leaves ErrorMsg null.
        /// </summary>
        private bool IsReadyChooseRoom()
        {
            ErrorMsg = null;
            var dto = Input as ElevatorFloorInputDTO;
            if (dto != null)
            {
                dto.GetPrototypes();
                if (!dto.GetPrototypeSuccess)
                {
                    this.ErrorMsg = "请求电梯原型失败";
                    return false;
                }

                if (dto.Prototypes == null || dto.Prototypes?.Count == 0)
                {
                    this.ErrorMsg = "没有电梯原型,请添加";
                    return false;
                }

                if (string.IsNullOrEmpty(dto.ElevatorPrototypeName))
                {
                    dto.ElevatorPrototypeName = dto.Prototypes[0].Name;
                    dto.ElevatorPrototypeId = dto.Prototypes[0].Id;
                }

                dto.ElevatorInstanceName = GetInitInstanceName();
                dto.ElevatorInstanceId = 0;

                var rooms = Workspace.Instance.Shapes
                    .OfType<RoomOutputDto>().Where(x => x.TypicalFloorId == Workspace.Instance.CurrentTypicalFloor.Id
                    && x.Name.Equals("电梯井")).ToList();
                if (rooms.Count == 0)
                {
                    this.ErrorMsg = "当前典型层没有电梯井房间，请设置";
                    return false;
                }

                // 调整属性属性面板中的属性顺序
                RefreshPanel();
                return true;
            }
            return false;
        }

        /// <summary>
        /// A landing counts as being in the room when the centre of its segments' bounding box lies
        /// inside the boundary, with tolerance 1. The landing that has the same Id as the input
        /// being edited is skipped, so rebuilding a saved landing does not reject its own room.
        /// </summary>
        private bool RoomHasElevator(RoomOutputDto pointRoom)
        {
            foreach (var station in CurFloorStations)
            {
                var segments = station.Segments;
                var door = segments.GetBoundingBox();
                var center = door.Center;
                var iSContain = pointRoom.Boundary.Contains(center, Plane.WorldXY, 1);
                if (iSContain == PointContainment.Inside
                    && station.Id != Input.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only polyline boundaries are checked; for any other boundary it returns false with an
        /// empty floor name. On each other floor, the first elevator room that contains this room's
        /// bounding-box centre is taken; floorIdList allows one room per floor and excludes the
        /// current floor.
        /// </summary>
        private bool RoomIsVerticalAlignment(RoomOutputDto pointRoom, out string errorFloorName, out List<long> relatedElevatorRoomIds)
        {
            errorFloorName = "";
            relatedElevatorRoomIds = new List<long>();
            if (pointRoom.Boundary.TryGetPolyline(out var polyline))
            {
                //电梯井根据房间中心点进行匹配电梯井区域
                var center = pointRoom.Boundary.GetBoundingBox(false).Center;

                var floorIdList = new List<long>();
                floorIdList.Add(pointRoom.TypicalFloorId);
                var vertialRooms = new List<RoomOutputDto>();

                for (int i = 0; i < AllElevatorRooms.Count; i++)
                {
                    if (!floorIdList.Contains(AllElevatorRooms[i].TypicalFloorId)
                        && AllElevatorRooms[i].Boundary.Contains(center, Plane.WorldXY, 1)
                         == PointContainment.Inside)
                    {
                        floorIdList.Add(AllElevatorRooms[i].TypicalFloorId);
                        vertialRooms.Add(AllElevatorRooms[i]);
                    }
                }
                // The ids are filled before the vertex test, so on a failed test the caller still
                // gets every room that was matched.
                relatedElevatorRoomIds = vertialRooms.Select(x => x.Id).ToList();
                foreach (var item in vertialRooms)
                {
                    if (item.Boundary.TryGetPolyline(out var candidatePolyLine))
                    {
                        foreach (var stapePoint in candidatePolyLine)
                        {
                            // Every vertex of the matched room must lie within Manhattan distance
                            // 5 of some vertex of this room. Example: an offset of (3, 3) gives 6
                            // and fails. Vertices of this room are not checked against the other
                            // room.
                            var distircy = polyline.Select(x => Math.Abs(x.X - stapePoint.X) + Math.Abs(x.Y - stapePoint.Y)).Min();
                            if (distircy > 5)
                            {
                                errorFloorName = item.TypicalFloorName;
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The aligned rooms are scanned in AllElevatorRooms order. The first landing whose door
        /// centre falls inside one of them supplies the instance and prototype values; if none is
        /// found the instance id stays 0, which marks a new instance.
        /// </summary>
        private void TryFindExistInstance(List<long> relatedElevatorRoomIds)
        {
            var sameVerticalRoom = AllElevatorRooms.Where(x => relatedElevatorRoomIds.Contains(x.Id)).ToList();
            //根据电梯井房间匹配电梯层站
            var elevatorStations = Input as ElevatorFloorInputDTO;
            foreach (var item in sameVerticalRoom)
            {
                var floorId = item.TypicalFloorId;
                var floorStations = AllFloorStations.Where(x => x.TypicalFloorId == floorId).ToList();
                foreach (var station in floorStations)
                {
                    var segments = station.Segments;
                    var door = segments.GetBoundingBox();
                    var center = door.Center;
                    var iSContain = item.Boundary.Contains(center, Plane.WorldXY, 1);
                    if (iSContain == PointContainment.Inside)
                    {
                        //根据电梯层站 给 ElevatorFloorInputDTO 赋值
                        SetPropertiesOnFindInstance(station);
                        // 调整属性属性面板中的属性顺序
                        RefreshPanel();
                        return;
                    }
                }
            }
            elevatorStations.ElevatorInstanceId = 0;
        }

        /// <summary>
        /// A name is rejected only if a landing of a different instance id already uses it, so
        /// landings of the same instance on several floors may share a name. The comparison is
        /// case-sensitive.
        /// </summary>
        private bool IsInstanNameVaild()
        {
            var dto = Input as ElevatorFloorInputDTO;
            return !AllFloorStations.Where(x => x.ElevatorInstanceId != dto.ElevatorInstanceId).Select(x => x.ElevatorInstanceName).Distinct().ToList().Contains(dto.ElevatorInstanceName);
        }

        /// <summary>
        /// Finds the placement plane from the room edge nearest the point. The edge length must
        /// equal ShaftWidth within 1, and the room area must equal ShaftWidth × ShaftDepth within
        /// 1. Example: 2200 × 2500 needs an area of 5,500,000 ± 1, so rooms that are not rectangles
        /// usually fail.
        /// </summary>
        private bool MatchRoomParameters(RoomOutputDto pointRoom, Point3d curPoint, out string errorMsg, out Plane plane)
        {
            plane = Plane.Unset;
            errorMsg = "";
            if (pointRoom.Boundary.TryGetPolyline(out var roomPolyline))
            {
                var dto = Input as ElevatorFloorInputDTO;
                var explodeLines = roomPolyline.GetSegments();
                var targetLineDistance = double.MaxValue;
                var targetLine = explodeLines[0];

                //识别当前电梯井主方向和关联电梯井存在垂直偏移
                if (dto.ElevatorInstanceId != 0)
                {
                    var stationAuto = AllFloorStations.Where(t => t.ElevatorInstanceId == dto.ElevatorInstanceId).FirstOrDefault();
                    if (stationAuto == null)
                    {
                        errorMsg = "关联层站丢失";
                        return false;
                    }
                    var linkedPoint = new Point3d(stationAuto.Plane.Origin);
                    linkedPoint.Z = Floorlist.Where(t => t.Id == pointRoom.TypicalFloorId).FirstOrDefault().Elevation;
                    linkedPoint.Transform(Transform.Translation(stationAuto.Plane.YAxis * 20));
                    curPoint = linkedPoint;
                }

                foreach (var line in explodeLines)
                {
                    var distance = line.MinimumDistanceTo(curPoint);
                    if (targetLineDistance > distance)
                    {
                        targetLineDistance = distance;
                        targetLine = line;
                    }
                }
                if (Math.Abs(targetLine.Length - dto.ShaftWidth) > 1)
                {
                    errorMsg = $"在当前主方向上，房间不能满足井道宽度";
                    return false;
                }
                if (Math.Abs(pointRoom.Area - (dto.ShaftWidth * dto.ShaftDepth)) > 1)
                {
                    errorMsg = $"在当前主方向上，房间不能满足井道进深";
                    return false;
                }
                // The edge direction is turned 90° and reversed if it points away from the point,
                // so that local xAxis faces from the edge toward the point.
                var xAxis = new Vector3d(targetLine.Direction);
                xAxis.Unitize();
                xAxis.Rotate(Math.PI * 0.5, Vector3d.ZAxis);
                var dot = curPoint - targetLine.GetMidPoint();
                dot.Unitize();
                //开口方向逻辑修正
                if (Math.Abs(Vector3d.VectorAngle(xAxis, dot)) > Math.PI * 0.5)
                {
                    xAxis.Reverse();
                }

                var yAxis = new Vector3d(xAxis);
                yAxis.Rotate(-Math.PI * 0.5, Vector3d.ZAxis);
                // The plane's X axis runs along the chosen edge and its Y axis is the inward
                // xAxis; the door, car and counterweight offsets all count Y from this edge
                // midpoint.
                plane = new Plane(targetLine.GetMidPoint(), yAxis, xAxis);
                return true;
            }
            return false;
        }

        private bool ConfirmRoom()
        {
            // A new landing uses the live cursor point. A saved landing uses its plane origin
            // moved 50 into the shaft, which falls inside the room just past the edge.
            Point3d curPoint = _getPointDrawEventArgs.CurrentPoint;
            if (Input.Id > 0)
            {
                curPoint = ((ElevatorFloorInputDTO)Input).Plane.Origin;
                curPoint.Transform(Transform.Translation(((ElevatorFloorInputDTO)Input).Plane.YAxis * 50));
            }
            RoomOutputDto pointRoom = null;
            foreach (var room in CurElevatorRooms)
            {
                var iSContain = room.Boundary.Contains(curPoint, Plane.WorldXY, 1);

                if (iSContain == PointContainment.Inside)
                {
                    pointRoom = room;
                    break;
                }
            }
            if (pointRoom != null)
            {

                if (RoomHasElevator(pointRoom))
                {
                    this.ErrorMsg = "该电梯井房间已经存在电梯井";
                    return false;
                }
                if (!RoomIsVerticalAlignment(pointRoom, out var errorFloorName, out var relatedElevatorRoomIds))
                {
                    this.ErrorMsg = errorFloorName + "电梯井没有垂直对齐";
                    return false;
                }

                // Instance matching runs only for new inputs; a saved landing keeps the instance
                // it already has.
                if (Input.Id == 0)
                {
                    TryFindExistInstance(relatedElevatorRoomIds);
                }

                // The name is checked after matching, because TryFindExistInstance may have
                // replaced the name and the instance id.
                if (!IsInstanNameVaild())
                {
                    this.ErrorMsg = "电梯实例名" + ((ElevatorFloorInputDTO)Input).ElevatorInstanceName + "已经被其他的电梯井使用";
                    return false;
                }

                string errMag;
                Plane plane;
                if (MatchRoomParameters(pointRoom, curPoint, out errMag, out plane))
                {
                    ((ElevatorFloorInputDTO)Input).Plane = plane;
                }
                else
                {
                    this.ErrorMsg = errMag;
                    return false;
                }
                return true;
            }
            this.ErrorMsg = "请确定电梯井房间";
            return false;
        }

        /// <summary>
        /// Runs only when ErrorMsg is null. The probe point sits 20 outside the shaft edge, on the
        /// wall side, and is tested only against openings listed in WallOpeningIds.
        /// </summary>
        private void UpdateWallOpenings()
        {
            if (ErrorMsg == null)
            {
                var dto = Input as ElevatorFloorInputDTO;

                var xAxis = dto.Plane.XAxis;
                var yAxis = dto.Plane.YAxis;

                //给当前电梯创建一个洞口、规则依然是前侧开
                if (dto.OpenDirection.Contains("前侧"))
                {
                    var curFloorBelongWallOpenings = CurFloorWallOpenings.Where(t => dto.WallOpeningIds.Contains(t.Id)).ToList();
                    var curPoint = new Point3d(dto.Plane.Origin);
                    curPoint.Transform(Transform.Translation(-yAxis * 20));
                    bool isEmpty = true;
                    foreach (var opening in curFloorBelongWallOpenings)
                    {
                        var iSContain = opening.Contour.Contains(curPoint, Plane.WorldXY, 1);

                        if (iSContain == PointContainment.Inside)
                        {
                            isEmpty = false;
                            break;
                        }
                    }
                    // A new opening is requested only if no owned opening already covers the
                    // probe. It is built through the object registered for its ObjectType at the
                    // plane origin, and a build failure becomes this object's ErrorMsg.
                    if (isEmpty)
                    {
                        var wallopeningInput = new WallOpeningInputDTO();
                        wallopeningInput.Width = dto.OpeningsWidth;
                        wallopeningInput.Height = dto.OpeningHeight;
                        wallopeningInput.TypicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
                        wallopeningInput.TypicalFloorName = Workspace.Instance.CurrentTypicalFloor.Name;
                        wallopeningInput.BuildingId = Workspace.Instance.BuildingId;

                        if (SketchPlugin.SketchBaseObjectMap.TryGetValue(wallopeningInput.ObjectType, out var drawObject))
                        {
                            var realObject = drawObject as WallOpeningBaseObject;
                            realObject.SetCurrentPoint(dto.Plane.Origin);
                            realObject.Build(wallopeningInput);
                            if (realObject.ErrorMsg == null)
                            {
                                dto.NewAndUpdateWallOpeningDTOs.Add(wallopeningInput);
                            }
                            else
                            {
                                this.ErrorMsg = realObject.ErrorMsg;
                            }
                        }
                    }
                }
                else
                {
                    // Without a front opening, the first owned opening that covers the probe is
                    // queued for deletion.
                    var curFloorBelongWallOpenings = CurFloorWallOpenings.Where(t => dto.WallOpeningIds.Contains(t.Id)).ToList();
                    var curPoint = new Point3d(dto.Plane.Origin);
                    curPoint.Transform(Transform.Translation(-yAxis * 20));
                    foreach (var wall in curFloorBelongWallOpenings)
                    {
                        var iSContain = wall.Contour.Contains(curPoint, Plane.WorldXY, 1);

                        if (iSContain == PointContainment.Inside)
                        {
                            dto.DeleteWallOpeningIds.Add(wall.Id);
                            break;
                        }
                    }
                }


            }
        }
        /// <summary>
        /// Passes the input to PropertyWindow.SetOrigins; it is called after fields change so the
        /// panel shows the new values.
        /// </summary>
        private void RefreshPanel()
        {
            PropertyWindow.SetOrigins(Input as IPropertyWindow);
        }

        /// <summary>
        /// Copies only the instance, prototype, barrier-free, emergency and speed values; the
        /// shaft, car and door sizes are not changed here.
        /// </summary>
        private void SetPropertiesOnFindInstance(ElevatorFloorOutputDTO station)
        {
            var elevatorInput = Input as ElevatorFloorInputDTO;
            elevatorInput.ElevatorInstanceId = station.ElevatorInstanceId;
            elevatorInput.ElevatorInstanceName = station.ElevatorInstanceName;
            elevatorInput.ElevatorPrototypeId = station.ElevatorPrototypeId;
            elevatorInput.ElevatorPrototypeName = station.ElevatorPrototypeName;
            elevatorInput.HaveBarrierFree = station.HaveBarrierFree;
            elevatorInput.HaveEmergencyElevator = station.HaveEmergencyElevator;
            elevatorInput.RatedSpeed = station.RatedSpeed;
        }
        #endregion

        #region 数据查询

        /// <summary>
        /// Room names must match "电梯井" exactly, using ordinal string equality.
        /// </summary>
        private void FindCurFloorElevatorRooms(long typicalFloorId)
        {
            CurElevatorRooms = Workspace.Instance.Shapes
                    .OfType<RoomOutputDto>().Where(x => x.TypicalFloorId == typicalFloorId
                    && x.Name.Equals("电梯井")).ToList();

        }
        private void FindAllFloorElevatorRooms()
        {
            AllElevatorRooms = Workspace.Instance.Shapes
                    .OfType<RoomOutputDto>().Where(x => x.Name.Equals("电梯井")).ToList();

        }
        private void FindCurFloorElevators(long typicalFloorId)
        {
            CurFloorStations = Workspace.Instance.Shapes
                    .OfType<ElevatorFloorOutputDTO>().Where(x => x.TypicalFloorId == typicalFloorId).ToList();
        }
        private void FindAllFloorElevators()
        {
            AllFloorStations = Workspace.Instance.Shapes
                    .OfType<ElevatorFloorOutputDTO>().ToList();
        }
        /// <summary>
        /// Openings of every type on the given floor are loaded; UpdateWallOpenings then keeps only
        /// those whose ids are listed in WallOpeningIds.
        /// </summary>
        private void FindCurFloorWallOpenings(long typicalFloorId)
        {
            CurFloorWallOpenings = Workspace.Instance.Shapes
                    .OfType<WallOpeningOutputDTO>().Where(x => x.TypicalFloorId == typicalFloorId).ToList();
        }
        private bool IsNewInstance()
        {
            var dto = Input as ElevatorFloorInputDTO;
            return dto.ElevatorInstanceId == 0;
        }
        /// <summary>
        /// Clearing WallOpeningIds as well means UpdateWallOpenings finds no owned openings until
        /// the list is filled again.
        /// </summary>
        private void ClearList()
        {
            var dto = Input as ElevatorFloorInputDTO;
            dto.NewAndUpdateWallOpeningDTOs.Clear();
            dto.DeleteWallOpeningIds.Clear();
            dto.WallOpeningIds.Clear();

        }
        #endregion
    }
}

/*
 * Creates U-shaped stair inputs for the rooms on the current typical floor that carry the
 * stairwell name, then commits them to the workspace in one call. OnCommandRun reads rooms, door
 * base curves and existing stair planes from the shared Workspace and stores the planes in a field
 * that StairAlreadyExist reads later. For each room, GetCoreParameters checks that the contour is
 * a rectangle and derives riser and flight counts from the room height. GetPlane then places a
 * plane at the rectangle corner nearest a door, and AdjustPlane flips a plane whose normal does
 * not point up. A room that fails any step yields a message instead of a DTO, and all such
 * messages are logged. A scissor-stair path builds doubled flight and landing lists from the same
 * parameters.
 */
using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Stair
{
    public class AutoPlaceStair : StairBaseObject
    {
        /// <summary>
        /// Default input is an empty U-shape DTO; the command builds a new DTO for each room and
        /// does not fill this one.
        /// </summary>
        public override IShapeInput Input  { get; set; } = new UShapeStairInputDTO();
        public override string EnglishName => nameof(AutoPlaceStair);

        protected override bool _needGetPoint => false;

        public override bool IsBuildInputObject => false;

        /// <summary>
        /// Empty because the command commits stair input DTOs to the workspace instead of building
        /// geometry here.
        /// </summary>
        public override void Build()
        {
        }

        protected override void AssociateEexternalRailing(StairBaseInputDTO input)
        {
        }

        //每个楼层最多只允许一个楼梯间自动创建楼梯（开放改为每个房间只允许一个楼梯）

        List<RoomOutputDto> AllRooms;
        /// <summary>
        /// Origins of the stair planes on the current typical floor, captured in OnCommandRun;
        /// StairAlreadyExist reads this field, so it must be set before any room is processed.
        /// </summary>
        List<Plane> ExistPlanes;

        /// <summary>
        /// Per-room snapshot built in OnCommandRun, holding the contour, the floor identifiers
        /// copied onto the DTO, and the base curves of the doors on the room's walls.
        /// </summary>
        private class SimplifiedRoom
        {
            public int Height { get; set; }
            public WallOutputDto Walls { get; set; }
            public long BuildingId { get; set; }
            public long TypicalFloorId { get; set; }
            public string TypicalFloorName { get; set; }
            public long Id { get; set; }
            public Curve Contour { get; set; }
            public List<Curve> SideDoorBaseCurve { get; set; }
            public List<Curve> SlideDoorBaseCurve { get; set; }
        }
        /// <summary>
        /// Rectangle and riser figures derived once per room by GetCoreParameters and shared by the
        /// plane, flight and landing steps.
        /// </summary>
        private class Parameters
        {
            /// <summary>
            /// Total risers after rounding up so that every flight gets the same count.
            /// </summary>
            public int RisersCount;
            /// <summary>
            /// Room height divided by RisersCount, e.g. 3000 / 18 ≈ 166.7.
            /// </summary>
            public double RisersHeight;
            public List<int> RiserCountList;
            public int FlightsCount;
            /// <summary>
            /// Longer rectangle side truncated to int; Width is the shorter side.
            /// </summary>
            public int Length;
            public int Width;
            public int Height;
            /// <summary>
            /// The four rectangle edges from VerifyRectangle, each running opposite to the polyline
            /// order; GetPlane matches their endpoints against the corner nearest a door.
            /// </summary>
            public List<Line> Edges;
            /// <summary>
            /// Computed as (Width - 200) / 2, so two flights and the 200 well fill the width; a
            /// width of 2600 gives 1200.
            /// </summary>
            public int FlightWidth;
            public int WellWidth;
            public Parameters(int risersCount, double risersHeight, List<int> riserCountList, int flightsCount, int length, int width, int height, List<Line> edges, int flightWidth, int wellWidth)
            {
                RisersCount = risersCount;
                RisersHeight = risersHeight;
                RiserCountList = riserCountList;
                FlightsCount = flightsCount;
                Length = length;
                Width = width;
                Height = height;
                Edges = edges;
                FlightWidth = flightWidth;
                WellWidth = wellWidth;
            }
        }

        /// <summary>
        /// Only the U-shape path runs here; rooms are limited to the current typical floor, and
        /// each stairwell room yields either one DTO or one message.
        /// </summary>
        protected override async void OnCommandRun(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            var currentTypicalFloorWorkspaceId = Workspace.Instance.CurrentTypicalFloor.Id;
            var allRooms = Workspace.Instance.Shapes.OfType<RoomOutputDto>()
            .Where(x => x.TypicalFloorId == currentTypicalFloorWorkspaceId).ToList();
            // Doors are reduced to id, wall id, base curve and floor so that they can be matched
            // to stair rooms by wall id below.
            var sideDoors = Workspace.Instance.Shapes.OfType<SideDoorOutputDTO>()
                .ToList().Select(x => (x.Id, x.WallId, x.BaseCurve, x.TypicalFloorId)).Where(x => x.TypicalFloorId == currentTypicalFloorWorkspaceId).ToList();
            var slideDoors = Workspace.Instance.Shapes.OfType<SlideDoorOutputDTO>()
                .ToList().Select(x => (x.Id, x.WallId, x.BaseCurve, x.TypicalFloorId)).Where(x => x.TypicalFloorId == currentTypicalFloorWorkspaceId).ToList();
            // Snapshot taken before generation; stairs created later in this same run are not
            // added to it.
            ExistPlanes = Workspace.Instance.Shapes.OfType<StairBaseOutputDTO>()
                .Where(x => x.TypicalFloorId == currentTypicalFloorWorkspaceId).Select(x => x.Plane).ToList();
            AllRooms = allRooms;
            var stairRooms = new List<SimplifiedRoom>();
            allRooms.ForEach(x =>
            {
                // Only a room whose name equals this exact string is treated as a stairwell; every
                // other room is skipped.
                if (x.Name == "楼梯间")
                {
                    var wallIds = x.WallIds;
                    // A door is attached when its wall id is in the room's WallIds, so a door on a
                    // wall shared by two stairwell rooms is attached to both.
                    stairRooms.Add(new SimplifiedRoom
                    {
                        Id = x.Id,
                        BuildingId = x.BuildingId,
                        TypicalFloorId = x.TypicalFloorId,
                        TypicalFloorName = x.TypicalFloorName,
                        Height = x.Height,
                        SideDoorBaseCurve = sideDoors.Where(s => wallIds.Contains(s.WallId)).Select(s => s.BaseCurve).ToList(),
                        SlideDoorBaseCurve = slideDoors.Where(s => wallIds.Contains(s.WallId)).Select(s => s.BaseCurve).ToList(),
                        Contour = x.Contour,
                    });
                }
            });
            // With no stairwell room nothing is generated, and the log asks the user to designate
            // some.
            if (stairRooms.Count == 0)
            {
                Log.Information("请先指定一些房间为楼梯间");
                return;
            }
            var result = GenerateUShapeStairDTOs(stairRooms);
            var UShapeStairDTOs = result.Item1;
            var failMessages = result.Item2;
            if (UShapeStairDTOs.Count != 0)
            {
                // All DTOs go in a single commit; the failure count is rooms minus DTOs because
                // each room yields at most one DTO.
                await Workspace.Instance.CommitInputAsync(UShapeStairDTOs.ToArray(), "add", "input");
                Log.Information($"为{UShapeStairDTOs.Count}个楼梯间创建了楼梯，失败{stairRooms.Count - UShapeStairDTOs.Count}个");
                failMessages.ForEach(x => Log.Information(x));
                return;
            }
            // When no DTO was produced, only the failure messages are logged and nothing is
            // committed.
            failMessages.ForEach(x => Log.Information(x));
            return;
        }

        private (List<UShapeStairInputDTO>, List<string>) GenerateUShapeStairDTOs(List<SimplifiedRoom> rooms)
        {
            var UShapeStairInputDTOs = new List<UShapeStairInputDTO>();
            var failMessages = new List<string>();
            foreach (var room in rooms)
            {
                var result1 = CreateUShapeStairDTO(room);
                var dto = result1.Item1;
                var message = result1.Item2;
                // The predicates passed to AddIf reject null DTOs and empty messages, so a success
                // contributes only a DTO and a failure only a message.
                UShapeStairInputDTOs.AddIf(x => x != null, dto);
                failMessages.AddIf(x => !x.Equals(""), message);
                continue;
            }
            return (UShapeStairInputDTOs, failMessages);
        }

        /// <summary>
        /// Returns a DTO with an empty message on success, or null with a message naming the room
        /// on failure.
        /// </summary>
        private (UShapeStairInputDTO, string) CreateUShapeStairDTO(SimplifiedRoom room)
        {
            // Fixed tread depth used for every flight and for the half-way landing depth.
            int treadWidth = 260;

            bool isUpstairFromLeft = true;
            int length, width, height;
            Parameters parameters;
            (bool isSuccess, string message) result = GetCoreParameters(room, out parameters);
            if (!result.isSuccess)
                return (null, $"楼梯间{room.Id}" + result.message);
            length = parameters.Length;
            width = parameters.Width;
            height = parameters.Height;
            // The landing is as deep as the longest flight's treads; for the flights [9, 9] this
            // gives (9 - 1) * 260 = 2080.
            int halfWayLandingDepth = (parameters.RiserCountList.Max() - 1) * treadWidth;
            int endLanding1Depth = (length - halfWayLandingDepth) / 2;
            // Integer division: a length of 5000 gives (5000 - 2080) / 2 = 1460; a room shorter
            // than the half-way depth gives a negative value and fails.
            if (endLanding1Depth < 0)
                return (null, $"楼梯间{room.Id}长度不足，无法创建楼梯！在此楼层高度下，应保证楼梯间净长不小于{halfWayLandingDepth + 2 * parameters.FlightWidth}");

            Plane pl;
            Line shortSide, longSide;
            // The origin is the rectangle corner nearest a door, with X along the short side and Y
            // along the long side.
            result = GetPlane(room, parameters, out pl, out shortSide, out longSide);//以门方向为Y轴方向
            if (!result.isSuccess)
                return (null, result.message);

            // When the plane was mirrored, the shift by the short side moves the origin to the
            // other end of the short side, because the new X points back along it; the stair then
            // starts from the right.
            if (AdjustPlane(pl, out Plane newPlane))
            {
                newPlane.Translate(-newPlane.XAxis * shortSide.Length);//不知道为什么要调换方向，先改着把
                pl = newPlane;
                isUpstairFromLeft = false;
            }
            // Moves the origin along Y by the long side length, to the far end of the long side.
            pl.Translate(pl.YAxis * longSide.Length);


            // Checked after the plane is built but before any DTO work, and only against the
            // planes captured at command start.
            if (StairAlreadyExist(room))
                return (null, $"楼梯间{room.Id}已经有楼梯了");

            //横向（平行于Y轴）生成
            var landings = new List<RectangleLandingDTO>();// 多个楼梯井，老代码兼容
            var flights = new List<StraightFlightDTO>();
            // Each flight gets its riser count from RiserCountList and is paired with one landing,
            // and every landing has the same end depth.
            for (int i = 0; i < parameters.FlightsCount; i++)
            {
                flights.Add(new StraightFlightDTO
                {
                    RisersCount = parameters.RiserCountList[i],
                    PostFlatLength = 0,

                    PreFlatLength = 0
                });
                landings.Add(new RectangleLandingDTO { Depth = endLanding1Depth });
            }

            // Only the out value is used: the id of a stair in a room containing the origin, or 0
            // when there is none.
            TryFindStairInstance(pl.Origin, out long stairInstanceId);
            // When there is no upper typical floor, the id becomes 0 and the name becomes null.
            long upTypicalFloorId = Workspace.Instance.UpTypicalFloor?.Id ?? 0;
            string upTypicalFloorName = Workspace.Instance.UpTypicalFloor?.Name;

            var typicalFloor = Workspace.Instance.CurrentTypicalFloor;//获取当标准层的Elevation和NumberOfFloor
            int upTypicalFloorElevation = -1;
            // -1 unless the typical floor repeats; Elevation 0, NumberOfFloor 3 and Height 3000
            // give 9000.
            if (typicalFloor.NumberOfFloor > 1)
            {
                upTypicalFloorElevation = (int)Math.Round((typicalFloor.Elevation + typicalFloor.NumberOfFloor * typicalFloor.Height));
            }
            var input = new UShapeStairInputDTO
            {
                Flights = flights,
                Landings = landings,
                Plane = pl,
                TreadWidth = treadWidth,

                FlightsCount = parameters.FlightsCount,

                Width = parameters.Width,

                IsUpstairFromLeft = isUpstairFromLeft,//是否从左手边开始上楼梯，true表示
                FlightWidth = parameters.FlightWidth,

                BuildingId = room.BuildingId,
                TypicalFloorId = room.TypicalFloorId,
                TypicalFloorName = room.TypicalFloorName,

                Height = parameters.Height,


                RisersCount = parameters.RisersCount,
                WellWidth = parameters.WellWidth,
                InstanceId = stairInstanceId,
                UpTypicalFloorId = upTypicalFloorId,
                UpTypicalFloorName = upTypicalFloorName,
                UpTypicalFloorElevation = upTypicalFloorElevation
            };


            // This message comes from GetPlane and is empty on success, so the caller's filter
            // drops it.
            return (input, result.message);
        }

        /// <summary>
        /// Same per-room collection as the U-shape path, producing scissor DTOs instead.
        /// </summary>
        private (List<ScissorStairInputDTO>, List<string>) GenerateScissorStairDTOs(List<SimplifiedRoom> rooms)
        {
            var inputs = new List<ScissorStairInputDTO>();
            var failMessages = new List<string>();
            foreach (var room in rooms)
            {
                var result1 = CreateScissorStairDTO(room);
                var dto = result1.Item1;
                var message = result1.Item2;
                inputs.AddIf(x => x != null, dto);
                failMessages.AddIf(x => !x.Equals(""), message);
                continue;
            }
            return (inputs, failMessages);
        }

        /// <summary>
        /// Lays out two interleaved sets of flights between two end landings; on failure it returns
        /// null with a message.
        /// </summary>
        private (ScissorStairInputDTO, string) CreateScissorStairDTO(SimplifiedRoom room)
        {
            int treadWidth = 260;
            // Every half-way landing is 1200 deep, whatever the riser height.
            int halfWayLandingDepth = 1200;//全部中间平台深度暂时同一

            int length;
            Parameters parameters;

            (bool isSuccess, string message) result = GetCoreParameters(room, out parameters);
            if (!result.isSuccess)
                return (null, result.message);
            length = parameters.Length;

            int flights = parameters.FlightsCount;
            // Each flight has one tread fewer than its risers, so the total is risers minus
            // flights; 18 risers in 2 flights give 16.
            int treadLength = parameters.RisersCount - parameters.RiserCountList.Count;//全部的Tread加起来的长度
            int landingLength = flights - 1;

            // For 16 treads and 2 flights, 16 * 260 + 1200 * 1 = 5360.
            int fixedLength = treadLength * treadWidth + halfWayLandingDepth * landingLength;//井自己的长度和非两端的平台长度
            // A length of 7000 gives (7000 - 5360) / 2 = 820 at each end; a negative value fails.
            int endLandingDepth = (length - fixedLength) / 2;
            if (endLandingDepth < 0)
                return (null, $"楼梯间{room.Id}长度不足，无法创建楼梯！在此楼层高度下，应保证楼梯间净长不小于{fixedLength + 2 * parameters.FlightWidth}");

            Plane pl;
            Line shortSide, longSide;
            result = GetPlane(room, parameters, out pl, out shortSide, out longSide);//以门方向为Y轴方向
            if (!result.isSuccess)
                return (null, result.message);

            bool isUpstairFromLeft = true;

            // Same mirroring as the U-shape path, but this path applies no Y shift afterwards.
            if (AdjustPlane(pl, out Plane newPlane))
            {
                newPlane.Translate(-newPlane.XAxis * shortSide.Length);//不知道为什么要调换方向，先改着把
                pl = newPlane;
                isUpstairFromLeft = false;
            }

            if (StairAlreadyExist(room))
                return (null, $"楼梯间{room.Id}已经有楼梯了");

            //横向（平行于Y轴）生成
            var landings = new List<RectangleLandingDTO>();// 多个楼梯井，老代码兼容
            var flightsList = new List<StraightFlightDTO>();
            // Each flight's length is its tread count times 260, and a half-way landing is added
            // before every flight except the first.
            for (int i = 0; i < parameters.FlightsCount; i++)
            {
                flightsList.Add(new StraightFlightDTO
                {
                    RisersCount = parameters.RiserCountList[i],
                    PostFlatLength = 0,

                    PreFlatLength = 0,
                    Length = (parameters.RiserCountList[i] - 1) * treadWidth
                });
                if (i > 0)
                    landings.Add(new RectangleLandingDTO { Depth = halfWayLandingDepth });
            }

            // The second stair set is deep-cloned so that the two sets share no objects; with 2
            // flights, the result holds 4 flights and 4 landings once both end landings are added.
            var flights2 = flightsList.DeepClone();
            var landings2 = landings.DeepClone();

            flightsList.AddRange(flights2);
            landings.AddRange(landings2);
            landings.Add(new RectangleLandingDTO { Depth = endLandingDepth });
            landings.Add(new RectangleLandingDTO { Depth = endLandingDepth });

            TryFindStairInstance(pl.Origin, out long stairInstanceId);
            long upTypicalFloorId = Workspace.Instance.UpTypicalFloor?.Id ?? 0;
            string upTypicalFloorName = Workspace.Instance.UpTypicalFloor?.Name;

            var typicalFloor = Workspace.Instance.CurrentTypicalFloor;//获取当标准层的Elevation和NumberOfFloor
            int upTypicalFloorElevation = -1;
            if (typicalFloor.NumberOfFloor > 1)
            {
                upTypicalFloorElevation = (int)Math.Round((typicalFloor.Elevation + typicalFloor.NumberOfFloor * typicalFloor.Height));
            }
            var input = new ScissorStairInputDTO
            {
                Flights = flightsList,
                Landings = landings,
                Plane = pl,
                TreadWidth = treadWidth,

                HalfWayLandingDepth = halfWayLandingDepth,

                EndLanding1Depth = endLandingDepth,

                EndLanding2Depth = endLandingDepth,

                Width = parameters.Width,

                IsUpstairFromLeft = isUpstairFromLeft,//是否从左手边开始上楼梯，true表示
                FlightWidth = parameters.FlightWidth,

                BuildingId = room.BuildingId,
                TypicalFloorId = room.TypicalFloorId,
                TypicalFloorName = room.TypicalFloorName,

                Height = parameters.Height,


                RisersCount = parameters.RisersCount,
                WellWidth = parameters.WellWidth,
                InstanceId = stairInstanceId,
                UpTypicalFloorId = upTypicalFloorId,
                UpTypicalFloorName = upTypicalFloorName,
                UpTypicalFloorElevation = upTypicalFloorElevation
            };


            return (input, result.message);
        }

        /// <summary>
        /// Returns an empty message and four edges for a rectangle, or a message and null edges,
        /// checking closure, curve type, straightness, point count and angles in that order.
        /// </summary>
        private (string, List<Line>) VerifyRectangle(SimplifiedRoom room)
        {
            string message = "";
            if (room.Contour.IsClosed)
            {
                if (room.Contour is PolyCurve polyCurve)
                {
                    // Reverses the curve in place when it runs clockwise, so the edge order and
                    // direction are the same for every room.
                    if (polyCurve.ClosedCurveOrientation() == CurveOrientation.Clockwise)
                    {
                        polyCurve.Reverse();
                    }
                    if (polyCurve.TryGetPolyline(out Polyline pl))
                    {
                        var edges = new List<Line>();
                        // A closed polyline repeats its first point, so a rectangle has 5 points
                        // and yields 4 edges.
                        for (int i = 0; i < pl.Count - 1; i++)
                        {
                            var l = new Line(pl[i + 1], pl[i]);//因为Rhino的Rectangle生成的方框方向是反的，所以要反一下
                            edges.Add(l);
                        }
                        if (edges.Count == 4)
                        {
                            var directions = new List<Vector3d>();
                            for (int i = 0; i < edges.Count; i++)
                            {
                                var dir = edges[i].Direction;
                                dir.Unitize();
                                directions.Add(dir);
                            }
                            // Opposite edges must be parallel in either direction, compared as
                            // unit vectors with a 0.01 tolerance.
                            if (directions[0].EpsilonEquals(directions[2], 0.01) || Vector3d.Negate(directions[0]).EpsilonEquals(directions[2], 0.01))
                            {
                                if (directions[1].EpsilonEquals(directions[3], 0.01) || Vector3d.Negate(directions[1]).EpsilonEquals(directions[3], 0.01))
                                {
                                    // Vector3d.Multiply on two vectors is their dot product, so a
                                    // value near 0 means that adjacent edges are perpendicular.
                                    if (Math.Abs(Vector3d.Multiply(directions[0], directions[1]) - 0) < 0.01)
                                    {
                                        return (message, edges);
                                    }
                                }
                            }
                            message = "非矩形楼梯间无法自动创建楼梯！";
                        }
                        else
                        {
                            message = "轮廓线构造点不止四个";
                        }
                    }
                    else
                    {
                        message = "轮廓线不是直线";
                    }
                }
                else
                {
                    message = "轮廓线不能转为PolyCurve";
                }
            }
            else
            {
                message = "轮廓线不闭合";
            }

            return (message, null);
        }

        /// <summary>
        /// Returns the riser height, riser count and flight count; a height of 3000 gives ceil(3000
        /// / 170) = 18 risers, 2 flights and a riser height of 166.7.
        /// </summary>
        private (double, int, int) GetRiserParameters(int roomHeight)
        {
            //RisersCount = 踏面数量，RisersHeight = 踏面高度
            int maxDeep = 170;//限制踏步深度测上限
                              //先设置踏面高度不变，计算踏面数量
            int risersCount = (int)Math.Ceiling(roomHeight * 1.0 / maxDeep);
            // Adds one flight for each full 18 risers: 16 risers give 1 flight, 18 give 2 and 37
            // give 3.
            int flightsCount = (int)Math.Floor(risersCount / 18.0) + 1;//估计小于18级分两跑// 应该也有不是两跑的情况
                                                                       //再调整成每段相同的梯跑数量
            while (risersCount % flightsCount != 0)//能被两段梯跑整除（对于两段梯跑的情况）
                risersCount++;
            return (roomHeight * 1.0 / risersCount, risersCount, flightsCount);
        }

        /// <summary>
        /// Splits risers evenly, and any remainder goes to the last flight; 18 risers in 2 flights
        /// give [9, 9], and 19 would give [9, 10].
        /// </summary>
        private List<int> GetEachFlightRiserCount(int risersCount, int flightsCount)
        {
            if (flightsCount == 1)
                return new List<int> { risersCount };//小于18级踏面则一段梯跑
            var cut = risersCount / flightsCount;
            var last = risersCount - cut * flightsCount + cut;//最后一跑的级数
            var stepRiserList = new List<int>();
            for (int i = 0; i < flightsCount - 1; i++)
                stepRiserList.Add(cut);//中间几跑的级数相同
            stepRiserList.Add(last);
            return stepRiserList;
        }

        /// <summary>
        /// 调整面，使起上端为左手边，
        /// </summary>
        /// <param name="pl"></param>
        /// <param name="newPlane"></param>
        /// <returns></returns>
        private bool AdjustPlane(Plane pl, out Plane newPlane)
        {
            // A normal with positive Z is kept, and the returned plane is unused. Otherwise X is
            // negated and Y kept, which reverses the normal, so a downward normal ends up pointing
            // up.
            if (pl.ZAxis.Z > 0)
            {
                newPlane = new Plane();
                return false;
            }
            //边缘线方向从右侧上去，以当前上楼方向为参考方向
            newPlane = new Plane(pl.Origin, -pl.XAxis, pl.YAxis);//保证水平
            return true;
        }

        /// <summary>
        /// Parameters stays null on any failure; on success the message is empty.
        /// </summary>
        private (bool, string) GetCoreParameters(SimplifiedRoom room, out Parameters parameters)
        {
            //向上生成，
            var result1 = VerifyRectangle(room);
            var message = result1.Item1;
            var edges = result1.Item2;

            parameters = null;
            if (message.Equals(""))//矩形房间
            {
                int maxDeep = 170;//踏步深度测上限
                int minWidth = 200;//楼梯井最小宽度

                // A room lower than one 170 riser cannot hold a stair.
                if (room.Height < maxDeep)
                {
                    return (false, $"楼梯间高度不足，无法创建楼梯！");
                }

                int length;
                int width;
                int height;

                // Edges 0 and 1 are adjacent, so together they give both side lengths; truncating
                // them to int drops fractions.
                length = (int)edges[0].Length;
                width = (int)edges[1].Length;
                height = room.Height;
                if (length < width)
                {
                    length = (int)edges[1].Length;
                    width = (int)edges[0].Length;
                }
                // The 200 well width is also stored as WellWidth.
                var flightWidth = (width - minWidth) / 2;

                (var risersHeight, var risersCount, var flightsCount) = GetRiserParameters(height);
                // Per-flight counts come from the same rounded totals, so the flights are equal
                // here.
                var stepRiserList = GetEachFlightRiserCount(risersCount, flightsCount);//每跑的级数
                parameters = new Parameters(risersCount, risersHeight, stepRiserList, flightsCount, length, width, height, edges, flightWidth, minWidth);
                return (true, message);
            }
            return (false, message);

        }

        /// <summary>
        /// On failure, the plane and the two sides are default values and the message asks for
        /// doors.
        /// </summary>
        private (bool isSuccess, string message) GetPlane(SimplifiedRoom room, Parameters parameters, out Plane plane, out Line shortSide, out Line longSide)
        {
            //获取房间的门，需要获取每个门靠近的边
            var existedPoints = new List<Point3d>();
            foreach (var a in room.SideDoorBaseCurve)
            {
                existedPoints.Add(a.MidPoint());
            }
            foreach (var b in room.SlideDoorBaseCurve)
            {
                existedPoints.Add(b.MidPoint());
            }

            var verts = new List<Point3d>();
            foreach (var a in parameters.Edges)
            {
                verts.Add(a.To);
            }

            // Starts at int.MaxValue so that any real squared distance is smaller; every door
            // midpoint is compared with every rectangle corner, and the nearest corner wins. With
            // no doors, the point stays at the world origin.
            var distanceSquired = 2147483647.0d;
            var point = new Point3d(0, 0, 0);
            foreach (var a in existedPoints)
            {
                foreach (var b in verts)
                {
                    var distanceSquired1 = a.DistanceToSquared(b);
                    if (distanceSquired1 < distanceSquired)
                    {
                        distanceSquired = distanceSquired1;
                        point = b;
                    }
                }
            }
            var tagPoint = new Point3d(point);

            //判断该门是否在房间X轴还是Y轴，X轴则从一侧上楼
            Line? firstLine = null;
            Line? secondLine = null;
            // In the rectangle, one edge ends at the corner and another starts there; the match
            // uses a per-coordinate tolerance of 1.
            foreach (var a in parameters.Edges)
            {
                var to = a.To;
                if (to.EpsilonEquals(tagPoint, 1))
                {
                    firstLine = a;
                }
                var from = a.From;
                if (from.EpsilonEquals(tagPoint, 1))
                {
                    secondLine = a;
                }
            }
            // Both edges are needed to define the plane's axes; this fails when the chosen point
            // is not a rectangle corner.
            if (firstLine == null || secondLine == null)
            {
                plane = new Plane();
                shortSide = new Line();
                longSide = new Line();
                return (false, "未找到离门最近的点，请检查是否为房间添加了门");
            }

            longSide = (Line)firstLine;
            shortSide = (Line)secondLine;
            // The longer of the two edges at the corner becomes the long side.
            if (firstLine?.Length < secondLine?.Length)
            {
                longSide = (Line)secondLine;
                shortSide = (Line)firstLine;
            }
            //以门方向为Y轴方向
            Point3d p2 = shortSide.To.EpsilonEquals(tagPoint, 0.01) ? shortSide.From : shortSide.To;
            // p2 and p3 are the far ends of the short and long sides, so the plane at the corner
            // takes X toward p2 and Y toward p3.
            Point3d p3 = longSide.To.EpsilonEquals(tagPoint, 0.01) ? longSide.From : longSide.To;
            //如下判断和测试结果，如果填入的值不为EpsilonEquals，Plane平面的YAxis则为Vector3d.Unset，则生成点时会报错（Geometry is not allow to be null）
            plane = new Plane(tagPoint, p2 - tagPoint, p3 - tagPoint);//以门方向为Y轴方向

            return (true, "");
        }

        /// <summary>
        /// True when any captured stair origin lies inside or on the room contour, tested in world
        /// XY with a tolerance of 1.
        /// </summary>
        private bool StairAlreadyExist(SimplifiedRoom room)
        {
            var contour = room.Contour;
            return ExistPlanes.Where(x => !(contour.Contains(x.Origin, Plane.WorldXY, 1) == PointContainment.Outside)).Any();
        }

        /// <summary>
        /// Looks for a stair already placed in a room containing p, on that room's floor, and
        /// returns its InstanceId so that the new stair joins the same instance.
        /// </summary>
        private bool TryFindStairInstance(Point3d p, out long instanceId)
        {
            // Rooms on every floor are considered here, and a room matches when p lies inside or
            // on its contour.
            var selectedRooms = Workspace.Instance.Shapes.OfType<RoomOutputDto>()
                .Where(x => !(x.Contour.Contains(p, Plane.WorldXY, 1) == PointContainment.Outside)).ToList();

            var existsStairs = Workspace.Instance.Shapes.OfType<StairBaseOutputDTO>().ToList();
            // Keeps only the rooms that hold a stair on their own floor, then the stairs that lie
            // in those rooms; with several stairs, the first in workspace order supplies the id.
            var checkRooms = selectedRooms.Where(x => existsStairs.Any(y => y.TypicalFloorId == x.TypicalFloorId
            && !(x.Contour.Contains(y.Plane.Origin, Plane.WorldXY, 1) == PointContainment.Outside))).ToList();
            var existedStairs = existsStairs.Where(x => checkRooms.Any(y => y.TypicalFloorId == x.TypicalFloorId
            && !(y.Contour.Contains(x.Plane.Origin, Plane.WorldXY, 1) == PointContainment.Outside))).ToList();

            if (existedStairs.Any())
            {
                instanceId = existedStairs[0].InstanceId;//因为是同一个instance，所以buildingId，typicalFloorId，typicalFloorName都相同，坐标归属于其中一个
                return true;
            }

            instanceId = 0;
            return false;
        }
    }
}

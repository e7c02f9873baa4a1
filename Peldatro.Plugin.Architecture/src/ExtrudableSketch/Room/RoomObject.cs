/*
 * Imports rooms from CAD text messages by matching each labelled CAD box to an existing room shape
 * and giving that room a type. A RoomObject attaches three handlers to the Workspace singleton
 * when it is constructed and detaches them in CancelRegisterEvents. Of these, only the CAD-receive
 * handler does any work. It parses a "ROOM;" message, shifts each box centre into workspace
 * coordinates at the floor's elevation, and finds the room that contains that point. The handler
 * then assigns a room type whose name overlaps the label and commits all matched rooms together on
 * the UI dispatcher.
 */
using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.Dtos;
using Newtonsoft.Json;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Sketch.Application.Contracts.Dtos;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Room
{
    public class RoomObject : RoomBaseObject
    {
        public override IShapeInput Input { get; set; }

        public override string EnglishName => "Room";

        public override void Build()
        {
        }

        /// <summary>
        /// While these subscriptions exist, the singleton holds this object, so every instance
        /// needs a matching CancelRegisterEvents call.
        /// </summary>
        public RoomObject() : base()
        {
            Workspace.Instance.OnReceivedFromCAD += Instance_OnReceivedFromCAD;
            Workspace.Instance.OnDraw += Instance_OnDraw;
            Workspace.Instance.OnDelete += Instance_OnDelete;
        }

        private void Instance_OnDelete(IShapeOutput obj)
        {

        }

        private void Instance_OnDraw(IShapeOutput obj)
        {

        }

        /// <summary>
        /// Runs the base teardown first, then detaches the same three handlers that the constructor
        /// attached.
        /// </summary>
        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            Workspace.Instance.OnReceivedFromCAD -= Instance_OnReceivedFromCAD;
            Workspace.Instance.OnDraw -= Instance_OnDraw;
            Workspace.Instance.OnDelete -= Instance_OnDelete;
        }

        /// <summary>
        /// One element of the JSON table in the message: the label text and its bounding box in CAD
        /// coordinates.
        /// </summary>
        private class CADRoomInputDTO
        {
            public string Text { get; set; }
            public BoundingBox BoundingBox { get; set; }
        }

        /// <summary>
        /// Expects "ROOM;" followed by a floor name and a JSON array, separated by semicolons. Any
        /// other message is ignored.
        /// </summary>
        void Instance_OnReceivedFromCAD(string obj)
        {
            if (obj.StartsWith("ROOM;"))
            {
                string[] arrayString = obj.Split(';');
                string typicalFloorName = arrayString[1];
                string table = arrayString[2];

                // An unknown floor name aborts the whole message, and nothing is committed.
                var floorData = Navigations.Floorlist.FirstOrDefault(x => x.Name == typicalFloorName);
                if (floorData == null)
                {
                    return;
                }
                var rooms = JsonConvert.DeserializeObject<CADRoomInputDTO[]>(table);
                var inputs = new List<IShapeInput>();
                // Both lists are filled lazily from the first matched room and then reused for
                // every later label.
                List<BuildingMeasuresTableDto> buildingMeasureTables = null;
                List<RoomTypeDto> roomTypes = null;
                foreach (var roomInput in rooms)
                {
                    var point3d = roomInput.BoundingBox.Center;
                    // Polls every millisecond until the CAD grid origin is known. If IsBreakRead
                    // turns true, it returns and discards every room gathered so far.
                    while (!Workspace.Instance.CADGridOrigin.HasValue)
                    {
                        System.Threading.Thread.Sleep(1);
                        if (Workspace.Instance.IsBreakRead)
                        {
                            return;
                        }
                    }
                    // Example: centre (1050, 2000, 7) with origin (1000, 1000, 0) becomes (50,
                    // 1000, 7). With floor elevation 3000, zOffset is 2993, so the point ends at Z
                    // 3000.
                    point3d.Transform(Transform.Translation(Point3d.Origin - Workspace.Instance.CADGridOrigin.Value));
                    var zOffset = floorData.Elevation - point3d.Z;
                    point3d.Transform(Transform.Translation(Vector3d.ZAxis * zOffset));
                    var input = FindRoomByCenter(point3d, floorData.Id);
                    // A room already added is skipped, so the first of its labels that matches a
                    // type wins.
                    if (input != null && !inputs.Any(x => x.Id == input.Id))
                    {
                        // If the first room yields no measure tables, roomTypes stays null and the
                        // load is retried on the next matched room.
                        if (roomTypes == null)
                        {
                            input.GetBuildingMeasureTables();
                            if (input.BuildingMeasureTables != null && input.BuildingMeasureTables.Any())
                            {
                                buildingMeasureTables = input.BuildingMeasureTables;
                                roomTypes = new List<RoomTypeDto>();
                                // RoomMeasuresTableId is set before each GetRoomTypes call so that
                                // types from every table are gathered. A later match overwrites
                                // the value.
                                foreach (var measuresTable in input.BuildingMeasureTables)
                                {
                                    input.RoomMeasuresTableId = measuresTable.RoomMeasuresTableId;
                                    input.GetRoomTypes();
                                    roomTypes.AddRange(input.RoomTypes);
                                }
                            }
                        }
                        if (roomTypes != null && roomTypes.Any())
                        {
                            // Matches when either name contains the other, case-sensitively;
                            // escaping makes regex characters literal. Example: the label "Office"
                            // matches the type "Office A". A null label builds ".*.*", so it takes
                            // the first type.
                            var type = roomTypes.FirstOrDefault(x => System.Text.RegularExpressions.Regex.IsMatch(x.Name, ".*" + System.Text.RegularExpressions.Regex.Escape(roomInput.Text ?? string.Empty) + ".*") || System.Text.RegularExpressions.Regex.IsMatch(roomInput.Text, ".*" + System.Text.RegularExpressions.Regex.Escape(x.Name) + ".*"));
                            if (type != null)
                            {
                                input.RoomCategoryName = type.RoomCategoryName;
                                input.RoomTypeId = type.Id;
                                input.RoomTypeName = type.Name;
                                input.RoomMeasuresTableId = type.RoomMeasuresTableId;
                                input.RoomMeasureTableName = buildingMeasureTables.First(x => type.RoomMeasuresTableId == x.RoomMeasuresTableId).RoomMeasuresTableName;
                                inputs.Add(input);
                            }
                        }
                    }
                }
                if (inputs.Any())
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        Workspace.Instance.CommitInputAsync(inputs.ToArray(), "add", "import");
                    });
                }
            }
        }

        /// <summary>
        /// Returns the input of the first room on the floor whose boundary contains the point,
        /// skipping the one excluded name. Returns null when no room contains the point or the
        /// input is not a RoomInputDto.
        /// </summary>
        RoomInputDto FindRoomByCenter(Point3d center, long typicalFloorId)
        {
            var room = Workspace.Instance.Shapes.OfType<RoomOutputDto>().Where(x => x.Name != "外轮廓" && x.TypicalFloorId == typicalFloorId).FirstOrDefault(x =>
            {
                x.Boundary.TryGetPolyline(out var polyline);
                return polyline.InPolyLine(center, 1.0, 0.01);
            });
            if (room == null)
            {
                return null;
            }
            return room.GetShapeInput() as RoomInputDto;
        }
    }
}

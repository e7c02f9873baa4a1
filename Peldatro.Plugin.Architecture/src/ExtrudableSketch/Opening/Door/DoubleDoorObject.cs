/*
 * Turns door data pushed from CAD into double-door inputs and commits them in one batch. The
 * constructor subscribes the handler to Workspace.Instance.OnReceivedFromCAD and
 * CancelRegisterEvents removes it, so each subscribed instance sees every message until cancelled.
 * For each CAD door the handler moves its box into model space, finds the nearest wall point,
 * assigns a new DTO to the shared Input property and calls Build(). It keeps only doors that got a
 * wall and do not coincide with one already queued or stored. Both leaves are drawn by
 * SideDoorObject.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Newtonsoft.Json;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Door
{
    public class DoubleDoorObject : SideDoorObject
    {
        public override IShapeInput Input { get; set; } = new DoubleDoorInputDTO();

        public DoubleDoorObject() : base()
        {
            Workspace.Instance.OnReceivedFromCAD += Instance_OnReceivedFromCAD;
        }

        private void Instance_OnReceivedFromCAD(string obj)
        {
            // Messages are expected as "DOUBLE_DOOR;floorName;json", where index 1 is the typical
            // floor name and index 2 is a JSON array of CADWallOpeningInputDTO.
            if (obj.StartsWith("DOUBLE_DOOR"))
            {
                var split = obj.Split(';');
                var typicalFloorName = split[1];
                var cadData = split[2];
                var typicalFloor = UI.UserControls.Navigations.Floorlist.FirstOrDefault(x => x.Name == typicalFloorName);
                if (typicalFloor == null) return;
                var cads = JsonConvert.DeserializeObject<CADWallOpeningInputDTO[]>(cadData);
                var inputs = new List<IShapeInput>();
                var models = Workspace.Instance.Shapes.OfType<DoubleDoorOutputDTO>().Where(x => x.TypicalFloorId == typicalFloor.Id);
                foreach (var door in cads)
                {
                    var box = new BoundingBox(door.MinPoint, door.MaxPoint);
                    // Polls in 1 ms steps until the CAD grid origin is known, and abandons the
                    // whole message if IsBreakRead is set.
                    while (!Workspace.Instance.CADGridOrigin.HasValue)
                    {
                        Thread.Sleep(1);
                        if (Workspace.Instance.IsBreakRead)
                            return;
                    }
                    box.Transform(Transform.Translation(Point3d.Origin - Workspace.Instance.CADGridOrigin.Value));
                    // Lifts the box by the floor elevation minus the CAD bottom: with MinPoint.Z 0
                    // and elevation 3000, the box moves up 3000.
                    box.Transform(Transform.Translation(Vector3d.ZAxis * (typicalFloor.Elevation - door.MinPoint.Z)));
                    _currentPoint = FindClosestWallPointByBoundingBox(box, door.Width, typicalFloor.Id);
                    if (_currentPoint != default)
                    {
                        // Splits the width evenly, so Width 1800 gives LeftWidth and RightWidth of
                        // 900 each.
                        DoubleDoorInputDTO doubleDoorInput = new DoubleDoorInputDTO()
                        {
                            Width = door.Width,
                            LeftWidth = door.Width / 2,
                            RightWidth = door.Width / 2,
                            Height = door.Height,
                            BuildingId = Workspace.Instance.BuildingId,
                            TypicalFloorId = typicalFloor.Id,
                            TypicalFloorName = typicalFloorName,
                        };
                        Input = doubleDoorInput;
                        Build();

                        // The door is kept only if a wall was found and its plane origin is more
                        // than 1 unit from every door queued in this batch and from every
                        // DoubleDoorOutputDTO already on the floor.
                        if (doubleDoorInput.WallId != default
                            && !inputs.Any(i => (i as WallOpeningBaseInputDTO).Plane.Origin.EpsilonEquals(doubleDoorInput.Plane.Origin, 1))
                            && !models.Any(x => x.Plane.Origin.EpsilonEquals(doubleDoorInput.Plane.Origin, 1)))
                        {
                            inputs.Add(Input);
                        }
                    }
                }
                if (inputs.Any())
                {
                    // The batch is committed through the WPF dispatcher, so the commit call runs
                    // on the UI thread.
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        Workspace.Instance.CommitInputAsync(inputs.ToArray(), "add", "input");
                    });
                }
            }
        }

        public override string EnglishName => Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.DoubleDoor);
        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            Workspace.Instance.OnReceivedFromCAD -= Instance_OnReceivedFromCAD;
        }
    }
}

/*
 * Single-door variant, where one leaf spans the whole opening. It imports CAD doors the same way
 * the double door does: the constructor subscribes a handler and CancelRegisterEvents removes it.
 * Each door is built through the shared Input property, and the non-duplicate doors are committed
 * in one batch. Build first forces the full width onto one leaf, and ShowHitText draws hint text
 * at the door origin.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Newtonsoft.Json;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Door
{
    public class SingleDoorObject : SideDoorObject
    {
        public override string EnglishName => Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.SingleDoor);
        public override IShapeInput Input { get; set; } = new SingleDoorInputDTO();
        public SingleDoorObject() : base()
        {
            Workspace.Instance.OnReceivedFromCAD += Instance_OnReceivedFromCAD;
        }

        private void Instance_OnReceivedFromCAD(string obj)
        {
            // Handles only messages of the form "SINGLE_DOOR;floorName;json" and ignores all
            // others.
            if (obj.StartsWith("SINGLE_DOOR"))
            {
                var split = obj.Split(';');
                var typicalFloorName = split[1];
                var cadData = split[2];
                var typicalFloor = UI.UserControls.Navigations.Floorlist.FirstOrDefault(x => x.Name == typicalFloorName);
                if (typicalFloor == null) return;
                var cads = JsonConvert.DeserializeObject<CADWallOpeningInputDTO[]>(cadData);
                var inputs = new List<IShapeInput>();
                var models = Workspace.Instance.Shapes.OfType<SingleDoorOutputDTO>().Where(x => x.TypicalFloorId == typicalFloor.Id);
                foreach (var door in cads)
                {
                    var box = new BoundingBox(door.MinPoint, door.MaxPoint);
                    // Polls in 1 ms steps for the CAD grid origin and abandons the message if
                    // IsBreakRead is set.
                    while (!Workspace.Instance.CADGridOrigin.HasValue)
                    {
                        Thread.Sleep(1);
                        if (Workspace.Instance.IsBreakRead)
                            return;
                    }
                    // The first shift makes the grid origin the world origin. The second sets the
                    // bottom at floor elevation, for example up 3000 for a CAD bottom at 0 on a
                    // floor at elevation 3000.
                    box.Transform(Transform.Translation(Point3d.Origin - Workspace.Instance.CADGridOrigin.Value));
                    box.Transform(Transform.Translation(Vector3d.ZAxis * (typicalFloor.Elevation - door.MinPoint.Z)));
                    _currentPoint = FindClosestWallPointByBoundingBox(box, door.Width, typicalFloor.Id);

                    // A default point skips this CAD door.
                    if (_currentPoint != default)
                    {
                        // All of the width goes to the left leaf and none to the right.
                        SingleDoorInputDTO singleDoorInput = new SingleDoorInputDTO()
                        {
                            Width = door.Width,
                            LeftWidth = door.Width,
                            RightWidth = 0,
                            Height = door.Height,
                            BuildingId = Workspace.Instance.BuildingId,
                            TypicalFloorId = typicalFloor.Id,
                            TypicalFloorName = typicalFloorName,
                        };
                        Input = singleDoorInput;
                        Build();

                        // The door is kept only if it got a wall and its origin is more than 1
                        // unit from every door queued here and every SingleDoorOutputDTO on the
                        // floor.
                        if (singleDoorInput.WallId != default
                            && !inputs.Any(i => (i as WallOpeningBaseInputDTO).Plane.Origin.EpsilonEquals(singleDoorInput.Plane.Origin, 1))
                            && !models.Any(x => x.Plane.Origin.EpsilonEquals(singleDoorInput.Plane.Origin, 1)))
                        {
                            inputs.Add(Input);
                        }
                    }
                }
                if (inputs.Any())
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        Workspace.Instance.CommitInputAsync(inputs.ToArray(), "add", "input");
                    });
                }
            }
        }

        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            Workspace.Instance.OnReceivedFromCAD -= Instance_OnReceivedFromCAD;
        }

        protected override void ShowHitText()
        {
            // The text plane sits at the door origin but keeps the world X and Y axes, so the hint
            // is not rotated with the wall. It is drawn 100 high and centred.
            var plane = new Plane((Input as SideDoorInputDTO).Plane.Origin, Vector3d.XAxis, Vector3d.YAxis);
            _getPointDrawEventArgs.Display.Draw3dText("shift左右翻转", System.Drawing.Color.LightGray, plane, 100, null, false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
        }

        public override void Build(IShapeInput input)
        {
            // Makes one leaf span the full width. With Width 900 and LeftWidth 0, RightWidth
            // becomes 900; with RightWidth 0, LeftWidth becomes 900. If both are zero the right
            // leaf takes the width, and if both are nonzero nothing changes.
            if (input is SingleDoorInputDTO improtInput)
            {
                if (improtInput.LeftWidth == 0)
                {                   
                    improtInput.RightWidth = improtInput.Width;
                }
                else if (improtInput.RightWidth == 0)
                {
                    improtInput.LeftWidth = improtInput.Width;
                }
            }
           
            base.Build(input);
        }
    }
}

/*
 * Turns window openings received from the CAD side into window inputs placed on walls of a named
 * floor, and commits them in one batch. The constructor subscribes the handler to the workspace's
 * CAD message event, and CancelRegisterEvents unsubscribes it. For each opening, the handler moves
 * its box into grid space at floor height and snaps it to a wall. It then builds the window
 * through the inherited Input and Build path, so Input is overwritten per item. Only windows with
 * a wall and a free position are kept.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using static Peldatro.Plugin.UI.UserControls.Navigations;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Newtonsoft.Json;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Window
{
    public class WindowObject : WallOpeningBaseObject
    {
        public override IShapeInput Input { get; set; } = new WindowInputDTO();

        public WindowObject()
        {
            Workspace.Instance.OnReceivedFromCAD +=Instance_OnReceivedFromCAD;
        }

        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            Workspace.Instance.OnReceivedFromCAD -= Instance_OnReceivedFromCAD;
        }

        private void Instance_OnReceivedFromCAD(string obj)
        {
            // Messages are split on semicolons: the second field is the floor name and the third a
            // JSON array of openings.
            if (obj.StartsWith("WINDOW;")) 
            {
                var split = obj.Split(';');
                var floorName = split[1];
                var json = split[2];
                var fl = FloorModel.Floorlist.FirstOrDefault(x => x.Name == floorName);
                // An unknown floor name drops the whole message.
                if (fl == null) return;
                var cadWallOpenings = JsonConvert.DeserializeObject<CADWallOpeningInputDTO[]>(json);
                var inputs = new List<IShapeInput>();
                // Deferred query, so Shapes is read again each time Any runs below.
                var existed = Workspace.Instance.Shapes.OfType<WindowOutputDTO>().Where(x => x.TypicalFloorId == fl.Id);
                foreach (var item in cadWallOpenings)
                {
                    var openingBoundingBox = new BoundingBox(item.MinPoint, item.MaxPoint);
                    // Blocks this thread, polling every millisecond until the grid origin is
                    // known; returning early discards every input gathered so far.
                    while (!Workspace.Instance.CADGridOrigin.HasValue)
                    {
                        System.Threading.Thread.Sleep(1);
                        //当退出PythonScriptEditor，清掉2D原视口时，停止读取endl
                        if (Workspace.Instance.IsBreakRead) return;
                    }
                    // Shifts the box so the CAD grid origin lands on the world origin.
                    openingBoundingBox.Transform(Transform.Translation(Point3d.Origin - Workspace.Instance.CADGridOrigin.Value));
                    // Lifts the box so its bottom sits at floor elevation: MinPoint.Z 0 and
                    // elevation 3000 move it up by 3000.
                    openingBoundingBox.Transform(Transform.Translation(Vector3d.ZAxis * (fl.Elevation - item.MinPoint.Z)));
                    _currentPoint = FindClosestWallPointByBoundingBox(openingBoundingBox, item.Width, fl.Id);
                    // A default point means no wall was found, so the opening is skipped.
                    if (_currentPoint != default)
                    {
                        var windowInput = new WindowInputDTO()
                        {
                            Width = item.Width, 
                            Height = item.Height, 
                            BuildingId = Workspace.Instance.BuildingId,
                            TypicalFloorId = fl.Id,
                            TypicalFloorName = floorName,
                            BottomHeight = 900
                        };
                       
                        Input = windowInput;
                        Build();
                        // WallId 0 means no wall was attached; origins within 1 unit of a queued
                        // or existing window on this floor count as duplicates.
                        if (windowInput.WallId != 0 
                            && (!inputs.Any(i => ((i as WallOpeningBaseInputDTO).Plane.Origin.EpsilonEquals(windowInput.Plane.Origin, 1)))) 
                            && (!existed.Any(x => (x.Plane.Origin.EpsilonEquals(windowInput.Plane.Origin, 1)))))
                        {
                            inputs.Add(Input);
                        }
                    }
                }
                if (inputs.Any())
                {
                    // Runs the commit on the WPF dispatcher thread; the returned task is not
                    // awaited.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Workspace.Instance.CommitInputAsync(inputs.ToArray(), "add", "input");
                    });
                }
            }
            return;
        }



        public override string EnglishName => nameof(PeldatroObjectType.Window);



    }
}

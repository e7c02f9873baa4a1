/*
 * Builds sliding doors set in walls, both interactively and from CAD messages. Each instance
 * subscribes to Workspace CAD messages on construction. A message tagged SLIDE_DOOR carries a
 * floor name and a JSON array of openings. Each opening is moved into model coordinates, passed to
 * FindClosestWallPointByBoundingBox for that floor, built with two leaves, and batched unless a
 * door already sits within 1 unit of it. GenerateContour and GenerateFrameShapes produce the plan
 * outline and the leaf rectangles in the door's plane, with width along its X and wall thickness
 * along its Y.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Infra.Core;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Newtonsoft.Json;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using static Peldatro.Plugin.UI.UserControls.Navigations;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Door
{
    public class SlideDoorObject: WallOpeningBaseObject
    {
        public override string EnglishName => nameof(PeldatroObjectType.SlideDoor);

        /// <summary>
        /// 从CAD回传
        /// </summary>
        /// <param name="obj"></param>
        private void Instance_OnReceivedFromCAD(string obj)
        {
            // Fields are separated by semicolons: the tag, the typical floor name, then the JSON
            // array of openings.
            if (obj.StartsWith("SLIDE_DOOR;"))
            {
                //SLIDE_DOOR;中间层1;[{width:600,minPoint{0,0,0},.....},....]
                //获取典型层
                var insertDatas = obj.Split(';');
                var typicalFloorName = insertDatas[1];
                var wallOpenings = insertDatas[2] ?? "";


                // The whole message is ignored when no floor in Floorlist has the given name.
                var typicalFloor = Floorlist.FirstOrDefault(x => x.Name == typicalFloorName);
                if (typicalFloor == null) return;
                // 反序列化JSON字符串为 CADWallOpeningInputDTO 数组
                CADWallOpeningInputDTO[] deserializedArray = JsonConvert.DeserializeObject<CADWallOpeningInputDTO[]>(wallOpenings);

                List<IShapeInput> inputs = new List<IShapeInput>();
                // Slide doors already on this floor, used below so no second door is created at
                // the same position.
                var allSlideDoors = Workspace.Instance.Shapes.OfType<SlideDoorOutputDTO>().Where(x => x.TypicalFloorId == typicalFloor.Id);
                foreach (var wallOpeningFromCAD in deserializedArray)
                {
                    //等待CAD数据接收完毕，否则取到整体移动的Transform为null，会有空指针异常
                    while (!Workspace.Instance.CADGridOrigin.HasValue)
                    {
                        Thread.Sleep(1);
                        //强制退出
                        if (Workspace.Instance.IsBreakRead)
                        {
                            return;
                        }
                    }

                    var bbox = new BoundingBox(wallOpeningFromCAD.MinPoint, wallOpeningFromCAD.MaxPoint);
                    // Shifts the CAD box so the CAD grid origin maps to the model origin.
                    bbox.Transform(Transform.Translation(Rhino.Geometry.Point3d.Origin - Workspace.Instance.CADGridOrigin.Value));


                    // Lifts the box by the floor elevation minus the opening's CAD min Z; e.g. min
                    // Z 0 on a floor at 3000 lifts it by 3000.
                    bbox.Transform(Transform.Translation(Vector3d.ZAxis * (typicalFloor.Elevation - wallOpeningFromCAD.MinPoint.Z))); 


                    _currentPoint = FindClosestWallPointByBoundingBox(bbox, wallOpeningFromCAD.Width,typicalFloor.Id);
                    // A default point means no wall was matched for this box, so the opening is
                    // dropped.
                    if (_currentPoint != default)
                    {
                        var input = new SlideDoorInputDTO()
                        {
                            Width = wallOpeningFromCAD.Width,
                            Height = wallOpeningFromCAD.Height,
                            LeavesCount = 2,
                            BuildingId = Workspace.Instance.BuildingId,
                            TypicalFloorId = typicalFloor.Id,
                            TypicalFloorName = typicalFloorName
                        };

                        // Build() takes no argument, so the new DTO is set as Input first; the
                        // checks below then read WallId and Plane from that DTO.
                        Input = input;
                        Build();

                        //仅仅绘制不重复的门
                        if (input.WallId != default && !inputs.Any(i => (i as WallOpeningBaseInputDTO).Plane.Origin.EpsilonEquals(input.Plane.Origin, 1))
                            && !allSlideDoors.Any(x => x.Plane.Origin.EpsilonEquals(input.Plane.Origin, 1)))
                        {
                            // Kept only with a non-default WallId and an origin more than 1 unit
                            // from every door in this batch and every existing slide door on the
                            // floor.
                            inputs.Add(Input);
                        }
                    }
                }

                // All accepted openings are committed in one call on the UI dispatcher; nothing is
                // committed when every opening was dropped.
                if (inputs.Any())
                {
                    //跨线程调
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Workspace.Instance.CommitInputAsync(inputs.ToArray());
                    });
                }
            }
        }



        protected override void GenerateContour(WallOpeningBaseInputDTO inputDTO)
        {
            var slideDoor = inputDTO as SlideDoorInputDTO;
            var slideDoorWidth = slideDoor.Width;
            // Rectangle centred on the plane origin; e.g. width 900 and thickness 200 span X
            // -450..450 and Y -100..100.
            var contourRectangle = new Rectangle3d(inputDTO.Plane, new Interval(slideDoorWidth / 2, -slideDoorWidth / 2), new Interval(inputDTO.Thickness / 2, -inputDTO.Thickness / 2));
            slideDoor.Contour = contourRectangle.ToPolyline().ToPolylineCurve();
        }

        protected override void GenerateFrameShapes(WallOpeningBaseInputDTO inputDTO)
        {
            var slideDoor = inputDTO as SlideDoorInputDTO;
            // Cleared first, so repeated builds replace the previous leaves instead of adding to
            // them.
            slideDoor.FrameShape.Clear();
            var slideDoorWidth = slideDoor.Width;

            // Outside the wall the door is forced to two leaves, 50 deep, lying just beyond the
            // face at Y = thickness/2 and split by a 100-wide gap at the centre; e.g. width 1800
            // gives X -900..-50 and 50..900.
            if (!slideDoor.IsInsideWall)
            {
                slideDoor.LeavesCount = 2;
                var frame1 = new Rectangle3d(inputDTO.Plane, new Interval(-0.5 * slideDoorWidth, -50), new Interval(50 + inputDTO.Thickness / 2, inputDTO.Thickness / 2));
                var frame2 = new Rectangle3d(inputDTO.Plane, new Interval(50, 0.5 * slideDoorWidth), new Interval(50 + inputDTO.Thickness / 2, inputDTO.Thickness / 2));

                slideDoor.FrameShape.Add(frame1.ToNurbsCurve());
                slideDoor.FrameShape.Add(frame2.ToNurbsCurve());
            }
            else if (slideDoor.LeavesCount == 2)
            {
                // Two leaves inside the wall: each half of the width sits on its own 50-deep
                // track, one on each side of the plane's X axis.
                var frame1 = new Rectangle3d(inputDTO.Plane, new Interval(-0.5 * slideDoorWidth, 0), new Interval(0, 50));
                var frame2 = new Rectangle3d(inputDTO.Plane, new Interval(0, 0.5 * slideDoorWidth), new Interval(-50, 0));
                slideDoor.FrameShape.Add(frame1.ToNurbsCurve());
                slideDoor.FrameShape.Add(frame2.ToNurbsCurve());
            }
            else if (slideDoor.LeavesCount == 3)
            {
                // Three equal leaves on three staggered 50-deep tracks; e.g. width 1800 splits X
                // at -300 and 300, with Y bands 25..75, -25..25 and -75..-25.
                var frame1 = new Rectangle3d(inputDTO.Plane, new Interval(-0.5 * slideDoorWidth, -0.5 * slideDoorWidth + slideDoorWidth / 3), new Interval(25, 75));
                var frame2 = new Rectangle3d(inputDTO.Plane, new Interval(-0.5 * slideDoorWidth + slideDoorWidth / 3, slideDoorWidth / 6), new Interval(-25, 25));
                var frame3 = new Rectangle3d(inputDTO.Plane, new Interval(slideDoorWidth / 6, 0.5 * slideDoorWidth), new Interval(-75, -25));
                slideDoor.FrameShape.Add(frame1.ToNurbsCurve());
                slideDoor.FrameShape.Add(frame2.ToNurbsCurve());
                slideDoor.FrameShape.Add(frame3.ToNurbsCurve());
            }
            else if (slideDoor.LeavesCount >= 4)
            {
                // More than four leaves are clamped to four quarters, with the outer two on the
                // track at Y 0..50 and the inner two at Y -50..0. Inside a wall with fewer than
                // two leaves no branch matches, and FrameShape stays empty.
                slideDoor.LeavesCount = 4;
                var frame1 = new Rectangle3d(inputDTO.Plane, new Interval(-0.5 * slideDoorWidth, -0.25 * slideDoorWidth), new Interval(0, 50));
                var frame2 = new Rectangle3d(inputDTO.Plane, new Interval(-0.25 * slideDoorWidth, 0), new Interval(-50, 0));
                var frame3 = new Rectangle3d(inputDTO.Plane, new Interval(0, 0.25 * slideDoorWidth), new Interval(-50, 0));
                var frame4 = new Rectangle3d(inputDTO.Plane, new Interval(0.25 * slideDoorWidth, 0.5 * slideDoorWidth), new Interval(0, 50));
                slideDoor.FrameShape.Add(frame1.ToNurbsCurve());
                slideDoor.FrameShape.Add(frame2.ToNurbsCurve());
                slideDoor.FrameShape.Add(frame3.ToNurbsCurve());
                slideDoor.FrameShape.Add(frame4.ToNurbsCurve());
            }
        }

        /// <summary>
        /// Default input for interactive drawing; the CAD handler replaces it for each opening.
        /// </summary>
        public override IShapeInput Input { get; set; } = new SlideDoorInputDTO();

        /// <summary>
        /// Each instance subscribes to CAD messages; CancelRegisterEvents removes the handler.
        /// </summary>
        public  SlideDoorObject()
        {
            Workspace.Instance.OnReceivedFromCAD += Instance_OnReceivedFromCAD;
        }

        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            // While subscribed, the Workspace event holds a reference to this instance and keeps
            // calling the handler, so this must run when the object is retired.
            Workspace.Instance.OnReceivedFromCAD -= Instance_OnReceivedFromCAD;
        }
    }
}

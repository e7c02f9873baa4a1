/*
 * Shear-wall render object that keeps a structure model and the workspace in step through
 * Workspace events. Drawn and deleted shear walls are forwarded to
 * PkpmCommand.IPeldatroStructureModel on background tasks. CAD import messages are parsed into
 * polylines, each cleaned by ResetPolyline and turned into centerlines by the inherited
 * GetBaseCurves. Each centerline becomes a ShearWallInputDto; walls already on the floor are
 * skipped, and the rest are committed on the UI thread. The handlers attached in the constructor
 * stay attached until CancelRegisterEvents runs.
 */
using Rhino.Display;
using Rhino.Geometry;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Input.Custom;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Geometry;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.Structure.Commands;
using System.Threading.Tasks;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Wall
{
    public class ShearWallObject : BearingWallBaseObject
    {
        public override string EnglishName => "shear_wall";
        public override IShapeInput Input { get; set; } = new ShearWallInputDto();


        /// <summary>
        /// Each instance adds its own handlers to the singleton Workspace events, so every live
        /// instance reacts to every event until CancelRegisterEvents is called.
        /// </summary>
        public ShearWallObject() : base()
        {
            Workspace.Instance.OnReceivedFromCAD += Instance_OnReceivedFromCAD;
            Workspace.Instance.OnDraw += Instance_OnDraw;
            Workspace.Instance.OnDelete += Instance_OnDelete;
        }

        private void Instance_OnDelete(IShapeOutput obj)
        {
            if (obj.ObjectType == PeldatroObjectType.ShearWall)
            {
                if(PkpmCommand.IPeldatroStructureModel!=null)
                {
                    // The handler returns at once, without waiting for the model update to finish.
                    Task.Run(() =>
                    {
                        var input = obj.GetShapeInput() as ShearWallInputDto;
                        PkpmCommand.IPeldatroStructureModel.RemoveShearWall(input.Id,input.TypicalFloorId);
                    });
                }               
            }
        }
        private void Instance_OnDraw(IShapeOutput obj)
        {
            if (obj.ObjectType == PeldatroObjectType.ShearWall)
            {
                if (PkpmCommand.IPeldatroStructureModel != null)
                {
                    // The add is queued the same way, so the draw event does not wait for the
                    // structure model.
                    Task.Run(() => {
                        PkpmCommand.IPeldatroStructureModel.AddShearWall(obj.GetShapeInput() as ShearWallInputDto);
                    });
                }
            }
        }

        /// <summary>
        /// Expects the message "SHEAR_WALL;&lt;floor name&gt;;&lt;JSON array of polylines&gt;". The
        /// floor is looked up by name.
        /// </summary>
        void Instance_OnReceivedFromCAD(string obj)
        {
            if (obj.StartsWith("SHEAR_WALL;"))
            {
                var datas = obj.Split(';');
                var typicalFloorName = datas[1];
                var json = datas[2];
                var typicalFloor = Navigations.Floorlist.FirstOrDefault(x => x.Name == typicalFloorName);


                var polylines = Newtonsoft.Json.JsonConvert.DeserializeObject<Polyline[]>(json);
                List<ShearWallInputDto> shearWallInputs = new List<ShearWallInputDto>();
                // GetBaseCurves reads CADGridOrigin.Value, so the handler polls every millisecond
                // until the origin exists, and gives up if IsBreakRead is set.
                while (!Workspace.Instance.CADGridOrigin.HasValue)
                {
                    System.Threading.Thread.Sleep(1);
                    if(Workspace.Instance.IsBreakRead)
                    {
                        return;
                    }
                }
                // Walls take their height from the floor below. Without one, nothing is imported.
                var downTypeFloor = Navigations.GetDownFloor(typicalFloor);
                if (downTypeFloor != null)
                {
                    foreach (var pl in polylines)
                    {
                        var myPl = ResetPolyline(pl);
                        shearWallInputs.AddRange(GetShearWallInputs(myPl, typicalFloor, downTypeFloor.Height));
                    }

                    // 获取已经创建的构件
                    var shapes = Workspace.Instance.Shapes.OfType<ShearWallOuputDto>().Where(w => w.TypicalFloorId == typicalFloor.Id);
                    // 取去掉包含的构件
                    shearWallInputs = shearWallInputs.Where(x => !shapes.Any(w => w.BaseCurve.PointAtStart.EpsilonEquals(x.BaseCurve.PointAtStart, 1) && w.BaseCurve.PointAtEnd.EpsilonEquals(x.BaseCurve.PointAtEnd, 1))).ToList();

                    // The duplicate filter above drops an input only when both ends lie within 1
                    // of an existing wall's ends in the same order, so a reversed copy still
                    // passes. Invoke runs the commit on the UI thread and blocks until it returns.
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        Workspace.Instance.CommitInputAsync(shearWallInputs.ToArray(), "add","import");
                    });
                }
            }
        }

        /// <summary>
        /// Modifies the polyline it is given. Example: (0,0),(0.5,0),(100,0) becomes
        /// (0.5,0),(100,0), since the first of two points within 1 of each other is the one
        /// dropped.
        /// </summary>
        Polyline ResetPolyline(Polyline polyline)
        {
            polyline.MergeColinearSegments(0.01, true);
            List<Point3d> points = new List<Point3d>();
            // 去掉相邻的点
            for (int i = 0; i < polyline.Count - 1; i++)
            {
                if(!polyline[i].EpsilonEquals(polyline[i + 1],1))
                {
                    points.Add(polyline[i]);
                }
            }
            // The last point is always kept, because the loop never adds it.
            points.Add( polyline.Last);
            return new Polyline(points);
        }

        /// <summary>
        /// Each centerline from the polyline's segments becomes one input with IsDefaultHeight set
        /// and the given height.
        /// </summary>
        List<ShearWallInputDto> GetShearWallInputs(Polyline polyline,FloorData typicalFloor, int height)
        {                             
            var curves = GetBaseCurves(polyline.GetSegments().ToList(), typicalFloor);

            var walls = new List<ShearWallInputDto>();
            foreach (var curve in curves)
            {
                var input = new ShearWallInputDto
                {
                    TypicalFloorId = typicalFloor.Id,
                    TypicalFloorName = typicalFloor.Name,
                    IsDefaultHeight = true,
                    Height = height,
                    BaseCurve = curve,
                    BuildingId = Workspace.Instance.BuildingId,
                };
                walls.Add(input);
            }
            return walls;
        }        
        /// <summary>
        /// Detaches the three handlers added in the constructor.
        /// </summary>
        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            Workspace.Instance.OnReceivedFromCAD -= Instance_OnReceivedFromCAD;
            Workspace.Instance.OnDraw -= Instance_OnDraw;
            Workspace.Instance.OnDelete -= Instance_OnDelete;
        }
    }
}

/*
 * Beam render object that links workspace events to the structure model and to CAD import. Its
 * constructor subscribes three workspace handlers. Drawn and deleted beam shapes are passed to
 * PkpmCommand.IPeldatroStructureModel on background tasks, but only when that model is set. CAD
 * messages starting with "BEAM;" are parsed into beam inputs, filtered against existing beams on
 * the same floor and committed as an import. CancelRegisterEvents detaches the same three
 * handlers.
 */
using Peldatro.Abstract;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Structure.Commands;
using Peldatro.Plugin.UI.ViewModel;
using Newtonsoft.Json;

using Rhino.Geometry;

using Serilog;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Wall
{
    public class BeamObject : BearingWallBaseObject
    {
        public override string EnglishName => "beam";
        public override Abstract.IShapeInput Input { get; set; } = new BeamInputDto();
        public BeamObject()
        {
            Workspace.Instance.OnReceivedFromCAD += Instance_OnReceivedFromCAD;
            Workspace.Instance.OnDraw += Instance_OnDraw;
            Workspace.Instance.OnDelete += Instance_OnDelete;
        }

        private void Instance_OnDelete(IShapeOutput obj)
        {
            if (obj.ObjectType == Peldatro.Abstract.Enum.PeldatroObjectType.Beam && PkpmCommand.IPeldatroStructureModel != null)
            {
                // Runs off the calling thread, so the handler returns before the model has removed
                // the beam.
                Task.Run(() =>
                {
                    var inputDto = obj.GetShapeInput() as BeamInputDto;
                    PkpmCommand.IPeldatroStructureModel.RemoveBeam(inputDto.Id, inputDto.TypicalFloorId);
                });
            }
        }

        private void Instance_OnDraw(IShapeOutput obj)
        {
            if (obj.ObjectType == Peldatro.Abstract.Enum.PeldatroObjectType.Beam && PkpmCommand.IPeldatroStructureModel != null)
            {
                Task.Run(() =>
                {
                    PkpmCommand.IPeldatroStructureModel.AddBeam(obj.GetShapeInput() as BeamInputDto);
                });
            }
        }

        /// <summary>
        /// Mirrors the constructor's subscriptions; while they stay attached, the workspace keeps
        /// this object reachable and its handlers keep firing.
        /// </summary>
        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            Plugin.Graphics.Workspace.Instance.OnReceivedFromCAD -= Instance_OnReceivedFromCAD;
            Plugin.Graphics.Workspace.Instance.OnDraw -= Instance_OnDraw;
            Plugin.Graphics.Workspace.Instance.OnDelete -= Instance_OnDelete;
        }

        private void Instance_OnReceivedFromCAD(string obj)
        {
            // The message is split on ';' into the prefix, the typical floor name and a JSON array
            // of lines.
            if (obj.StartsWith("BEAM;"))
            {
                var list = obj.Split(';');
                var typicalFloorName = list[1];
                var json = list[2];
                var typicalFloor = UI.UserControls.Navigations.Floorlist.FirstOrDefault(x => x.Name == typicalFloorName);
                if (typicalFloor == null)
                {
                    Log.Warning("Beam import skipped: floor {FloorName} not found", typicalFloorName);
                    return;
                }
                var curves = JsonConvert.DeserializeObject<Line[]>(json);
                List<BeamInputDto> beamInputs = new List<BeamInputDto>();
                // Polls every millisecond until the CAD grid origin is known, and abandons the
                // import if IsBreakRead becomes set while waiting.
                while (!Workspace.Instance.CADGridOrigin.HasValue)
                {
                    System.Threading.Thread.Sleep(1);
                    if (Workspace.Instance.IsBreakRead)
                    {
                        return;
                    }
                }
                // Each curve returned by GetBaseCurves for the deserialized lines becomes a beam
                // input with height 600 and IsDefaultHeight off.
                foreach (var curve in GetBaseCurves(curves.ToList(), typicalFloor))
                {
                    BeamInputDto input = new BeamInputDto()
                    {
                        TypicalFloorId = typicalFloor.Id,
                        TypicalFloorName = typicalFloor.Name,
                        IsDefaultHeight = false,
                        Height = 600,
                        BaseCurve = curve,
                        BuildingId = Workspace.Instance.BuildingId
                    };
                    beamInputs.Add(input);
                }
                var shapes = Workspace.Instance.Shapes.OfType<BeamOutputDto>().Where(w => w.TypicalFloorId == typicalFloor.Id);
                // Drops an incoming beam when an existing beam on the same floor has both its
                // start and end within 1 of it, coordinate by coordinate. Direction counts:
                // against (0,0)-(5000,0), an incoming (0.5,0)-(5000,0) is dropped but
                // (5000,0)-(0,0) is kept.
                beamInputs = beamInputs.Where(x => !shapes.Any(w => w.BaseCurve.PointAtStart.EpsilonEquals(x.BaseCurve.PointAtStart, 1) && w.BaseCurve.PointAtEnd.EpsilonEquals(x.BaseCurve.PointAtEnd, 1))).ToList();
                // The commit is marshalled synchronously onto the WPF UI thread, because this
                // handler may run on another thread.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    Workspace.Instance.CommitInputAsync(beamInputs.ToArray(), "add", "import");
                });
            }
        }
    }
}

/*
 * Opens a non-modal beam-generation window over the Rhino main window. When that window raises its
 * run event with an option index, the index is mapped to a sketch server route and posted for the
 * current typical floor. The returned change set is applied to the workspace by deleting shapes
 * and then adding new ones. A progress window is shown around each request, and request errors go
 * to a message box instead of being thrown.
 */
using Rhino;
using Rhino.Commands;
using System;
using Peldatro.Sketch.UI;
using Peldatro.Plugin.UI.UserControls;
using System.Windows.Interop;
using Rhino.UI;
using Peldatro.Plugin.Graphics;
using System.Net.Http;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Newtonsoft.Json;
using Peldatro.Common;
using Peldatro.Geometry;
using System.Threading.Tasks;
using Peldatro.Common.Json;

namespace Peldatro.Plugin.Structure.Commands
{
    public class GenerateBeamCommand : Command
    {
        public override string EnglishName
        {
            get { return "GenerateBeams"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // The window is built on the WPF dispatcher thread, with Rhino's main window as its
            // interop owner; Show returns at once, so the command reports success before any
            // option runs.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                GenerateBeamUi generateBeamUi = new GenerateBeamUi();
                generateBeamUi.OnRun += GenerateBeamUI_OnRun;
                WindowInteropHelper helper = new WindowInteropHelper(generateBeamUi);
                helper.Owner = RhinoWindows.RhinoWinApp.MainWindow.Handle;
                generateBeamUi.Topmost = false;
                generateBeamUi.ShowInTaskbar = false;
                generateBeamUi.ShowActivated = false;
                generateBeamUi.Show();
            }));
            return Result.Success;
        }

        /// <summary>
        /// Index 0 removes existing beams and 1 to 8 pick the generation and replenish steps in the
        /// order listed; any other index sends no request and applies a freshly constructed DTO.
        /// </summary>
        private async void GenerateBeamUI_OnRun(int obj)
        {
            SketchChangeBaseDto sketchChange = new SketchChangeBaseDto();
            switch (obj)
            {
                case 0:
                    sketchChange = await SendCommandToServerAsync("removeexistbeams"); break;
                case 1:
                    sketchChange = await SendCommandToServerAsync("generatemainbeams"); break;
                case 2:
                    sketchChange = await SendCommandToServerAsync("generatemainbeamsformfloorroom"); break;
                case 3:
                    sketchChange = await SendCommandToServerAsync("generaemainbeamsfrombalcony"); break;
                case 4:
                    sketchChange = await SendCommandToServerAsync("replenishmainbeams1"); break;
                case 5:
                    sketchChange = await SendCommandToServerAsync("replenishmainbeams2"); break;
                case 6:
                    sketchChange = await SendCommandToServerAsync("generatesecondarybeams"); break;
                case 7:
                    sketchChange = await SendCommandToServerAsync("replenishsecondarybeams"); break;
                case 8:
                    sketchChange = await SendCommandToServerAsync("updatebeamsforwashroom"); break;
            }
            // Deletions are applied before additions; NewShapesAsync is not awaited, so this
            // handler returns without waiting for the new shapes.
            Workspace.Instance.DeleteShapes(sketchChange.DeleteSketchList.ToArray());
            Workspace.Instance.NewShapesAsync(sketchChange.NewSketchList.ToArray());
        }

        /// <summary>
        /// When the POST throws, the freshly constructed DTO is returned, so the caller still gets
        /// an object; the progress window is closed on both outcomes.
        /// </summary>
        private async Task<SketchChangeBaseDto?> SendCommandToServerAsync(string arg)
        {
            ProgressWindow progressWindow = new ProgressWindow();
            SketchChangeBaseDto? result = new SketchChangeBaseDto();
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                progressWindow.Show();
            }));
            try
            {
                // Posts with no body: the route carries the step name and the query the floor id,
                // e.g. /sketch/generatesecondarybeams?typicalFloorId=12.
                result = await PeldatroClientCommunication.HttpPostAsync<SketchChangeBaseDto>(
                    $"/sketch/{arg}?typicalFloorId={Workspace.Instance.CurrentTypicalFloor.Id}", null, JsonSettings.JsonSerializerSettings);
            }
            catch (Exception ex)
            {
                Workspace.ShowMessage(ex.ToSafeString(), "异常", System.Windows.MessageBoxImage.Error);

            }
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                progressWindow.Close();
            }));
            return result;
        }
    }
}

/*
 * Starts one PKPM structure model for the current building. After the user picks a folder, it
 * fetches the building's typical floors from the server. It passes them, with the workspace's
 * beams, shear walls, square and round columns and slabs, to a new PeldatroPkpmManager, and
 * launches the folder path once setup succeeds. The model lives in a static field that other code
 * can reach, and that field is reset to null whenever setup returns false or throws.
 */
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Structure.Pkpm;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.Room;
using Peldatro.Sketch.UI;
using Newtonsoft.Json;
using Rhino;
using Rhino.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using Peldatro.Common;
using Peldatro.Geometry;
using Serilog;
using LogLevel = Serilog.Events.LogEventLevel;
namespace Peldatro.Plugin.Structure.Commands
{
    public class PkpmCommand : Command
    {
        /// <summary>
        /// Shared model instance; non-null means a model has already been set up, and it is cleared
        /// after a failed or throwing initialisation so the command can be run again.
        /// </summary>
        public static IPeldatroStructureModel IPeldatroStructureModel;

        public override string EnglishName
        {
            get { return "StartPkpm"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            ProgressWindow progressWindow = new ProgressWindow();
            try
            {
                // Only one model is kept; a second run prints a notice and returns before any
                // folder is asked for.
                if (IPeldatroStructureModel != null)
                {
                    RhinoApp.WriteLine("pkpm已经开启");
                    return Result.Success;
                }
                //选择存放pkpm数据的文件夹
                if (!SelectDirectory(out string pkpmSavePath))
                {
                    return Result.Cancel;
                }

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    progressWindow.Show();
                }));
                //获取所有标准层

                List<TypicalFloorsDto> typicalFloors = GetTypicalFloors(Workspace.Instance.BuildingId);
                // The field is assigned before InitStructureModel runs, so it already holds the
                // new manager during initialisation.
                IPeldatroStructureModel = new PeldatroPkpmManager();
                //初始化pkpm模型
                if (
                    !IPeldatroStructureModel.InitStructureModel(typicalFloors, Workspace.Instance.Shapes.OfType<BeamOutputDto>(), Workspace.Instance.Shapes.OfType<ShearWallOuputDto>(),
                        Workspace.Instance.Shapes.OfType<Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column.SquareColumnOutputDTO>(),
                        Workspace.Instance.Shapes.OfType<SlabOutputDto>(),
                        Workspace.Instance.Shapes.OfType<Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column.RoundColumnOutputDTO>(),
                        Workspace.Instance.CurrentTypicalFloor.Id, pkpmSavePath))


                {
                    // A false result drops the new model, yet the command still returns Success
                    // rather than Failure or Cancel.
                    IPeldatroStructureModel = null;
                    return Result.Success;
                }

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    progressWindow.Close();
                }));

                Log.Information("pkpm初始化完成");
                // Runs only after a successful initialisation, passing the chosen folder path to
                // Process.Start.
                System.Diagnostics.Process.Start(pkpmSavePath);
                return Result.Success;
            }
            catch (System.Exception e)
            {
                Log.Error(e.ToString());
                IPeldatroStructureModel = null;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    progressWindow.Close();
                }));
                return Result.Failure;
            }
            finally
            {
                // Runs on every exit from the try block, so each return after the progress window
                // is created passes through this close as well.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    progressWindow.Close();
                }));
            }
        }

        /// <summary>
        /// Returns true with the selected path only when the dialog ends with OK and a non-empty
        /// path; otherwise it prints the prompt again, sets the path to null and returns false.
        /// </summary>
        private bool SelectDirectory(out string pkpmSavePath)
        {
            //先选取存储pkpm的工作目录
            var selectWorkingDirectory = "请选择一个文件夹用于存放pkpm模型";
            Rhino.RhinoApp.WriteLine(selectWorkingDirectory);
            using var dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK &&
                !string.IsNullOrEmpty(dialog.SelectedPath))
            {
                pkpmSavePath = dialog.SelectedPath;

            }
            else
            {
                Rhino.RhinoApp.WriteLine(selectWorkingDirectory);
                pkpmSavePath = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Synchronous GET of the building's detailed floor list, e.g. building 7 requests
        /// /proj/buildings/7/floorsdetail.
        /// </summary>
        private List<TypicalFloorsDto> GetTypicalFloors(long buildingId)
        {
            return PeldatroClientCommunication
                .HttpGet<List<TypicalFloorsDto>>($"/proj/buildings/{buildingId}/floorsdetail");
        }
    }
}

/*
 * Draws and places round columns and mirrors them into the structure model. The constructor
 * subscribes to property-window commands and to workspace draw and delete events. The
 * property-window handler swaps in a new Input and then either runs this command or hands
 * placement to a grid-line or batch object. Build picks the plane and calls Build(IShapeInput),
 * which lifts the plane to floor height and makes the circular Contour used as the preview.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Structure.Commands;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Geometry;
using Rhino;
using System.Linq;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.UI;
using System.Threading.Tasks;
using Rhino.Input;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Column
{
    public class RoundColumnObject : ColumnBaseObject
    {
        public override string EnglishName => "RoundColumn";

        public override IShapeInput Input { get; set; } = new RoundColumnInputDTO();

        #region 构造函数
        /// <summary>
        /// These subscriptions stay attached until CancelRegisterEvents removes all three; until
        /// then every draw or delete in the workspace reaches this instance.
        /// </summary>
        public RoundColumnObject()
        {
            Events.OnShapePropertyWindowEventTrigered += Events_OnShapePropertyWindowEventTrigered;
            Workspace.Instance.OnDraw += Instance_OnDraw;
            Workspace.Instance.OnDelete += Instance_OnDelete;
        }

        /// <summary>
        /// Only round columns are removed, and only when a structure model exists. The removal runs
        /// on a background task and is keyed by the column Id and its TypicalFloorId.
        /// </summary>
        private void Instance_OnDelete(IShapeOutput obj)
        {
            if(obj.ObjectType == PeldatroObjectType.RoundColumn && PkpmCommand.IPeldatroStructureModel != null)
            {
                Task.Run(() =>
                {
                    var input = obj.GetShapeInput() as RoundColumnInputDTO;
                    PkpmCommand.IPeldatroStructureModel.RemoveRoundColumn(input.Id, input.TypicalFloorId);
                });
            }
        }

        /// <summary>
        /// Works like Instance_OnDelete in reverse: a newly drawn round column's input is added to
        /// the structure model on a background task.
        /// </summary>
        private void Instance_OnDraw(IShapeOutput obj)
        {
            if(obj.ObjectType == PeldatroObjectType.RoundColumn && PkpmCommand.IPeldatroStructureModel != null)
            {
                Task.Run(() =>
                {
                    var input = obj.GetShapeInput() as RoundColumnInputDTO;
                    PkpmCommand.IPeldatroStructureModel.AddRoundColumn(input);
                });
            }
        }

        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            Events.OnShapePropertyWindowEventTrigered -= Events_OnShapePropertyWindowEventTrigered;
            Workspace.Instance.OnDraw -= Instance_OnDraw;
            Workspace.Instance.OnDelete -= Instance_OnDelete;
        }

        private void Events_OnShapePropertyWindowEventTrigered(string arg1, object[] arg2)
        {
            // Each branch takes the first payload item as the new Input. An empty payload makes
            // First throw, and unknown command names are ignored.
            if (arg1 == "SetRoundColumnAtPoint")
            {
                Input = arg2.First() as IShapeInput;
                //for delegate
                RhinoApp.RunScript(EnglishName, false);
            }
            else if (arg1 == "SetRoundColumnAtGridLine")
            {
                Input = arg2.First() as IShapeInput;
                // Grid-line placement is handed to a separate object, which receives this Input
                // through SetInput.
                var c = new GridLineRoundColumnObject();
                c.SetInput(Input);
                c.ExcuteCommand();

            }
            else if (arg1 == "SetRoundColumnAtGrid")
            {
                Input = arg2.First() as IShapeInput;
                var c = new BatchRoundColumnObject();
                c.SetInput(Input);
                c.ExcuteCommand();
            }
        }
        #endregion

        #region 渲染

        public override void Build()
        {
            var inputDTO = Input as RoundColumnInputDTO;
            // When GetPlane gives no plane, the column uses the world X and Y axes at the cursor,
            // or the found grid's axes if a grid was found.
            if (!GetPlane(out Plane plane))
            {
                plane = _findGrid == null ? new Plane(_currPoint, Vector3d.XAxis, Vector3d.YAxis) : new Plane(_currPoint, _findGrid.Plane.XAxis, _findGrid.Plane.YAxis);
            }
            inputDTO.Plane = plane;
            Build(inputDTO);
            //画预览曲线
            _previewGeometries.Add(inputDTO.Contour);
        }

        public override void Build(IShapeInput input)
        {
            var inputDTO = input as RoundColumnInputDTO;
            var elevGround = Workspace.Instance.CurrentTypicalFloor.Elevation;
            // The height is floor elevation plus DisplayHeight; an elevation of 3000 with
            // DisplayHeight 100 puts the circle at Z 3100, and a Diameter of 600 gives a radius of
            // 300.
            var elev = elevGround + inputDTO.DisplayHeight;

            var origin = inputDTO.Plane.Origin;
            origin.Z = elev;
            inputDTO.Plane = new Plane(origin, inputDTO.Plane.XAxis, inputDTO.Plane.YAxis);
            var arc = new Circle(inputDTO.Plane, inputDTO.Diameter / 2);
            inputDTO.Contour = arc.ToNurbsCurve();
        }
        #endregion



    }
}

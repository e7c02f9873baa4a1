/*
 * Draws and places rectangular columns and mirrors them into the structure model. The constructor
 * subscribes to property-window commands and to workspace draw and delete events, which stay
 * attached until CancelRegisterEvents. The property-window handler takes a new Input and either
 * runs this command or delegates to grid-line or batch placement. Build fixes the plane and calls
 * Build(IShapeInput) to lift it to floor height and make the rectangular Contour. It then previews
 * two centre lines and the contour.
 */
using System.Collections.Generic;
using Peldatro.Abstract;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Geometry;
using Rhino;
using System.Linq;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.Input;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Plugin.Structure.Commands;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch;
using System.Threading.Tasks;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Column
{
    public class SquareColumnObject : ColumnBaseObject
    {
        public override string EnglishName => "SquareColumn";

        public override IShapeInput Input { get; set; } = new SquareColumnInputDTO();

        #region 构造函数
        public SquareColumnObject()
        {
            Events.OnShapePropertyWindowEventTrigered += Events_OnShapePropertyWindowEventTrigered;
            Workspace.Instance.OnDraw += Instance_OnDraw;
            Workspace.Instance.OnDelete += Instance_OnDelete;
        }


        public override void CancelRegisterEvents()
        {
            base.CancelRegisterEvents();
            Events.OnShapePropertyWindowEventTrigered -= Events_OnShapePropertyWindowEventTrigered;
            Workspace.Instance.OnDraw -= Instance_OnDraw;
            Workspace.Instance.OnDelete -= Instance_OnDelete;

        }

        /// <summary>
        /// A column is removed from the structure model only when it is a square column and a model
        /// exists. The removal runs on a background task and is keyed by Id and TypicalFloorId.
        /// </summary>
        private void Instance_OnDelete(IShapeOutput obj)
        {
            if(obj.ObjectType == PeldatroObjectType.SquareColumn && PkpmCommand.IPeldatroStructureModel != null)
            {
                Task.Run(() =>
                {
                    var input = obj.GetShapeInput() as SquareColumnInputDTO;
                    PkpmCommand.IPeldatroStructureModel.RemoveSquareColumn(input.Id, input.TypicalFloorId);
                });
            }
        }

        /// <summary>
        /// Adds the drawn square column's input to the structure model on a background task, under
        /// the same type and model check as deletion.
        /// </summary>
        private void Instance_OnDraw(IShapeOutput obj)
        {
            if (obj.ObjectType == PeldatroObjectType.SquareColumn && PkpmCommand.IPeldatroStructureModel != null)
            {
                Task.Run(() =>
                {
                    PkpmCommand.IPeldatroStructureModel.AddSquareColumn(obj.GetShapeInput() as SquareColumnInputDTO);
                });
            }
        }

        private void Events_OnShapePropertyWindowEventTrigered(string arg1, object[] arg2)
        {
            // In every branch the first payload item becomes Input. An empty payload makes First
            // throw, and other command names do nothing.
            if (arg1 == "SetSquareColumnAtPoint")
            {
                Input = arg2.First() as IShapeInput;
                //for delegate
                RhinoApp.RunScript(EnglishName, false);
            }
            else if (arg1 == "SetSquareColumnAtGridLine")
            {
                Input = arg2.First() as IShapeInput;
                var c = new GridLineSquareColumnObject();
                c.SetInput(Input);
                c.ExcuteCommand();

            }
            else if (arg1 == "SetSquareColumnAtGrid")
            {
                Input = arg2.First() as IShapeInput;
                var c = new BatchSquareColumnObject();
                c.SetInput(Input);
                c.ExcuteCommand();
            }
        }
        #endregion

        #region 渲染

        public override void Build()
        {
            var inputDTO = Input as SquareColumnInputDTO;
            // When GetPlane gives no plane, the fallback is the world axes at the cursor, or the
            // found grid's axes.
            if (!GetPlane(out Plane plane))
            {
                plane = _findGrid == null ? new Plane(_currPoint, Vector3d.XAxis, Vector3d.YAxis) : new Plane(_currPoint, _findGrid.Plane.XAxis, _findGrid.Plane.YAxis);
            }
            inputDTO.Plane = plane;
            Build(inputDTO);
            //画center线
            _previewGeometries.AddRange(GetOriginLableLines(inputDTO));
            //画预览曲线
            _previewGeometries.Add(inputDTO.Contour);
        }

        private List<Curve> GetOriginLableLines(SquareColumnInputDTO inputDTO)
        {
            // Each line runs 200 past the rectangle on both sides; XLength 400 with XDeviation 50
            // goes from -350 to 450 along X, around a rectangle spanning -150 to 250.
            LineCurve line1 = new LineCurve(inputDTO.Plane.Origin - inputDTO.Plane.XAxis * (inputDTO.XLength / 2 - inputDTO.XDeviation + 200), inputDTO.Plane.Origin + inputDTO.Plane.XAxis * (inputDTO.XLength / 2 + inputDTO.XDeviation + 200));
            LineCurve line2 = new LineCurve(inputDTO.Plane.Origin - inputDTO.Plane.YAxis * (inputDTO.YLength / 2 - inputDTO.YDeviation + 200), inputDTO.Plane.Origin + inputDTO.Plane.YAxis * (inputDTO.YLength / 2 +  inputDTO.YDeviation + 200));
            return new List<Curve>() { line1, line2 };
        }

        public override void Build(IShapeInput input)
        {
            var inputDTO = input as SquareColumnInputDTO;
            var elevGround = Workspace.Instance.CurrentTypicalFloor.Elevation;
            // Z is floor elevation plus DisplayHeight, so 3000 and 100 give 3100. Plane is
            // replaced in place, so the preview lines and the Contour both use this height.
            var elev = elevGround + inputDTO.DisplayHeight;

            var origin = inputDTO.Plane.Origin;
            origin.Z = elev;
            inputDTO.Plane = new Plane(origin, inputDTO.Plane.XAxis, inputDTO.Plane.YAxis);

            // The rectangle is offset from the origin by the deviations, using the same formula as
            // the grid-line square column.
            inputDTO.Contour = new Rectangle3d(inputDTO.Plane, new Interval(-0.5 * inputDTO.XLength + inputDTO.XDeviation, 0.5 * inputDTO.XLength + inputDTO.XDeviation), new Interval(-0.5 * inputDTO.YLength + inputDTO.YDeviation, 0.5 * inputDTO.YLength + inputDTO.YDeviation)).ToPolyline().ToPolylineCurve();
        }
        #endregion
    }
}

/*
 * Batch-places rectangular columns: after the base box selection, each grid plane inside the box
 * gets a rectangle sized by the input's X and Y lengths and shifted by its deviations. These
 * rectangles are previewed in Build and committed on a pick as one square column input per plane.
 */
using WindowsPoint = System.Windows.Point;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Peldatro.Abstract;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Plugin.Sketch.Extensions;
using Rhino.DocObjects;
using Peldatro.Plugin.Graphics;
using Newtonsoft.Json;
using Peldatro.Plugin.Sketch;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Structure.Commands;
namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Column
{
    public class BatchSquareColumnObject : BatchColumnBaseObject
    {
        public override IShapeInput Input { get; set; } = new SquareColumnInputDTO();
        public override string EnglishName => "BatchSquareColumn";

        public override void Build()
        {
            base.Build();
            if(_selectedGrid != null && _selectedGrid.Count > 0)
            {
                var result = this.GetPlanes();
                foreach (var plane in result)
                {
                    var square = this.Input as SquareColumnInputDTO;
                    // X runs from -XLength/2 + XDeviation to XLength/2 + XDeviation along the
                    // plane's own axes, e.g. XLength 400 and XDeviation 50 give -150 to 250; Y
                    // follows the same rule.
                    var rectangle = new Rectangle3d(plane, new Interval(-0.5 * square.XLength + square.XDeviation, 0.5 * square.XLength + square.XDeviation), new Interval(-0.5 * square.YLength + square.YDeviation, 0.5 * square.YLength + square.YDeviation)).ToPolyline().ToPolylineCurve();
                    this._previewGeometries.Add(rectangle);
                }
            }
        }
        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess) return;

            // Unlike the base, which stops only on a non-empty selection, this stops and commits
            // as soon as a selection dictionary exists, even an empty one, so the commit may carry
            // no inputs.
            if (_selectedGrid is not null)
            {
                this._stopGetPoint = true;
                var result = this.GetPlanes();
                List<SquareColumnInputDTO> squareColumnInputDTOs = new List<SquareColumnInputDTO>();
                foreach (var plane in result)
                {
                    var square = this.Input as SquareColumnInputDTO;
                    // Contour on the shared input is overwritten per plane and a deep clone is
                    // taken, so each column keeps its own rectangle.
                    square.Contour = new Rectangle3d(plane, new Interval(-0.5 * square.XLength + square.XDeviation, 0.5 * square.XLength + square.XDeviation), new Interval(-0.5 * square.YLength + square.YDeviation, 0.5 * square.YLength + square.YDeviation)).ToPolyline().ToPolylineCurve();
                    squareColumnInputDTOs.Add(square.DeepClone());
                }
                Workspace.Instance.CommitInputAsync(squareColumnInputDTOs.ToArray(), "add", "input");
            }
        }
    }
}

/*
 * Batch-places round columns: after the base box selection, each grid plane inside the box gets a
 * circle of the input's diameter, previewed in Build and committed as separate round column inputs
 * on a successful pick.
 */
using Peldatro.Abstract;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;
using WindowsPoint = System.Windows.Point;
namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Column
{
    public class BatchRoundColumnObject : BatchColumnBaseObject
    {
        public override IShapeInput Input { get; set; } = new RoundColumnInputDTO();
        public override string EnglishName => "BatchRoundColumn";

        public override void Build()
        {
            base.Build();
            if(_selectedGrid != null && _selectedGrid.Count > 0)
            {
                var result = this.GetPlanes();
                foreach(var plane in result)
                {
                    var round = this.Input as RoundColumnInputDTO;
                    // The radius is half the diameter, e.g. Diameter 600 gives a circle of radius
                    // 300 centred on the plane origin.
                    var circle = new Circle(plane, round.Diameter / 2);
                    this._previewGeometries.Add(circle.ToNurbsCurve());
                }
            }
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess) return;
            if(_selectedGrid != null && _selectedGrid.Count > 0)
            {
                var planes = this.GetPlanes();
                List<RoundColumnInputDTO> inputs = new List<RoundColumnInputDTO>();
                foreach(var plane in planes)
                {
                    var round = this.Input as RoundColumnInputDTO;
                    var circle = new Circle(plane, round.Diameter / 2);
                    // The one shared input DTO is reused: its Contour is overwritten per plane and
                    // a deep clone is stored, so each committed input keeps its own circle.
                    round.Contour = circle.ToNurbsCurve();
                    inputs.Add(round.DeepClone());
                }
                // All inputs go in one commit call, tagged "add" and "input".
                Workspace.Instance.CommitInputAsync(inputs.ToArray(), "add", "input");
            }
        }
    }
}

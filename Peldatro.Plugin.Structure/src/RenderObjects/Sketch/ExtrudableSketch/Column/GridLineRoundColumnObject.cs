/*
 * Previews and commits round columns at every grid point of the grid line that the base class
 * picks near the cursor. Build draws one circle per plane from GetPlanes, and a successful pick
 * turns the same planes into cloned RoundColumnInputDTO contours that are committed together. Both
 * paths do nothing until the base Build has set _selectedGrid.
 */
using Peldatro.Abstract;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System.Collections.Generic;
using System.Linq;
using WindowsPoint = System.Windows.Point;
namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Column
{
    public class GridLineRoundColumnObject : GridLineColumnBaseObject
    {
        public override string EnglishName => "GridLineRoundColumn";

        public override IShapeInput Input { get; set; } = new  RoundColumnInputDTO();

        public override void Build()
        {
            // Runs the nearest-line search first, so _selectedGrid and _selectedCurve are current
            // before the planes are read.
            base.Build();
            
            // No preview appears until Build has found a grid line.
            if(this._selectedGrid is not null)
            {
                var planes = this.GetPlanes();
                for(int i = 0; i < planes.Count; i++)
                {
                    var round = this.Input as RoundColumnInputDTO;
                    // The radius is half the diameter, so a Diameter of 600 gives circles of
                    // radius 300 centred on each plane origin.
                    var circle = new Circle(planes[i], round.Diameter / 2);
                    this._previewGeometries.Add(circle.ToNurbsCurve());               
                }
            }
            
           
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess) return;
            if(this._selectedGrid is not null)
            {
                var planes = this.GetPlanes();
                List<RoundColumnInputDTO> inputs = new List<RoundColumnInputDTO>();
                for (int i = 0; i < planes.Count; i++)
                {
                    // The shared input is reused for each plane. Each clone keeps its own circle.
                    var round = this.Input as RoundColumnInputDTO;
                    var circle = new Circle(planes[i], round.Diameter / 2);               
                    // This overwrites Contour on the shared Input, so after the loop Input still
                    // holds the last plane's circle.
                    round.Contour = circle.ToNurbsCurve();
                    inputs.Add(round.DeepClone());
                }
                // All columns on the line go in a single commit.
                Workspace.Instance.CommitInputAsync(inputs.ToArray(), "add", "input");
            }
        }
    }
}

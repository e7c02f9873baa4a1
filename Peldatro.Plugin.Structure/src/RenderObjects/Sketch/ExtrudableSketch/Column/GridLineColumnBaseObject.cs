/*
 * Snaps a column placement to a single grid line: on each Build the cursor is matched to a close
 * horizontal or vertical curve of an orthogonal grid, and GetPlanes returns the planes that grid
 * yields along that curve. The chosen grid and curve are held in protected fields. SetInput and
 * ExcuteCommand let callers set the input and start the interactive command on the workspace
 * document.
 */
using Peldatro.Geometry;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Plugin.Structure.Commands;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Render;
using System.Collections.Generic;
using System.Linq;
using static System.Collections.Specialized.BitVector32;
using WindowsPoint = System.Windows.Point;
namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Column
{
    public abstract class GridLineColumnBaseObject : SketchBaseObject
    {
        protected Curve _selectedCurve;
        protected OrthogonalGridOutputDTO _selectedGrid;
        private Point3d _currPoint;

        protected override bool _needGetPoint => true;
        public override bool IsBuildInputObject => false;
        protected override void OnMouseMove(Point3d point)
        {
            base.OnMouseMove(point);
            this._currPoint = point;
        }

        protected override void OnBeforeGetPoint(BaseGetPoint baseGetPoint)
        {
            base.OnBeforeGetPoint(baseGetPoint);
            // Prompts the user to pick a grid line to place along.
            baseGetPoint.SetCommandPrompt("请选择轴线进行放置");
        }
        public override void Build()
        {
            var ortho = SketchPlugin.GetOrthogonalGridOutputDTOs();
            var min = double.MaxValue;
            Curve nearCurve = null;
            OrthogonalGridOutputDTO nearOrtho = null;
            foreach (var grid in ortho)
            {
                // min restarts for each grid, but the loop breaks at the first grid with any curve
                // in reach, so grid order decides between grids and the nearest curve is chosen
                // only within that grid.
                min = double.MaxValue;
                // Union drops curves listed in both directions.
                foreach (var curve in grid.Horizontals.Union(grid.Verticals))
                {
                    // ClosestPoint with a maximum distance of 100 fails for curves farther than
                    // 100 from the cursor, so they are skipped.
                    if(curve.ClosestPoint(_currPoint, out double t, 100))
                    {
                        curve.ClosestPoint(curve.PointAtStart, out double startT);
                        curve.ClosestPoint(curve.PointAtEnd, out double endT);
                        // Keeps only parameters between those found for the curve's start and end
                        // points.
                        if (t >= startT && t <= endT)
                        {
                            var distance = (curve.PointAt(t) - this._currPoint).Length;
                            if (distance < min)
                            {
                                min = distance;
                                nearCurve = curve;
                            }
                        }
                    }
                    
                }
                if(nearCurve is not null)
                {
                    nearOrtho = grid;
                    break;
                }
            }
            // When no curve is in reach, the previous grid and curve stay selected.
            if(nearOrtho is not null)
            {
                this._selectedGrid = nearOrtho;
                this._selectedCurve = nearCurve;
            }
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess) return;
        }
        public List<Plane> GetPlanes()
        {
            // Returns the planes along the single selected curve of the selected grid.
            return _selectedGrid.PlanesAtGridCurve(_selectedCurve);
        }

        public void SetInput(IShapeInput input)
        {
            this.Input = input;
        }

        public void ExcuteCommand()
        {
            this.RunCommand(Workspace.Instance.RhinoDoc, RunMode.Interactive);
        }
    }
}

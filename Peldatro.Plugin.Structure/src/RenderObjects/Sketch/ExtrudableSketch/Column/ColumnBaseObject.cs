/*
 * Places a single column at a picked point. The cursor is tracked on mouse move, and GetPlane
 * turns it into a column plane, snapped through the grid found there when there is one. A
 * successful pick commits the input, but if a column on the same typical floor already sits within
 * 1 unit of the new origin, the user is first asked whether to re-place it.
 */
using Peldatro.Abstract;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using System.Linq;
using System.Windows;
using WindowsPoint = System.Windows.Point;
namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Column
{
    public abstract class ColumnBaseObject : ExtrudableSketchBaseObject
    {
        protected override bool _needGetPoint => true;
        protected Point3d _currPoint;
        protected OrthogonalGridOutputDTO _findGrid;

        protected override void OnMouseMove(Point3d point)
        {
            base.OnMouseMove(point);
            _currPoint = point;
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if(!isSuccess)
            {
                return;
            }
            this._stopGetPoint = true;
            var column = this.Input as ColumnBaseInputDTO;
            // Only columns on the input's typical floor are compared, so a column at the same spot
            // on another floor doesn't trigger the prompt.
            var columns = Workspace.Instance.Shapes.OfType<ColumnBaseOutputDTO>().Where(x => x.TypicalFloorId == column.TypicalFloorId);
            if (columns.Any(c =>
            {
                var columnOrigin = c.Plane.Origin;
                return columnOrigin.EpsilonEquals(column!.Plane.Origin, 1);
            }))
            {
                // Asks whether the column already at this position should be re-placed; Cancel
                // commits nothing.
                var result = System.Windows.MessageBox.Show("当前位置已经有一个柱子，是否需要重新布置？", "提示", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    var oldColumn = columns.First(c =>
                    {
                        var columnOrigin = c.Plane.Origin;
                        return columnOrigin.EpsilonEquals(column!.Plane.Origin, 1);
                    });
                    // Commits the new input together with the first matching column's shape input
                    // rather than as an add.
                    Workspace.Instance.CommitAsync(this.Input, oldColumn.GetShapeInput());
                }
            }
            else
            {
                Workspace.Instance.CommitInputAsync(this.Input, "add", "input");
            }
            // Whatever branch ran, the stop flag is false again when the handler returns.
            this._stopGetPoint = false;
        }

        public bool GetPlane(out Plane plane)
        {
            var orthogonalGridDTO = SketchPlugin.FindOrthogonalGrid(this._currPoint);
            if (orthogonalGridDTO is null)
            {
                // With no grid at the cursor the plane is world-aligned at the cursor and the call
                // succeeds; _findGrid keeps its earlier value.
                plane = new Plane(_currPoint, Vector3d.XAxis, Vector3d.YAxis);
                return true;
            }
            this._findGrid = orthogonalGridDTO;
            return orthogonalGridDTO.GetColumnPlane(this._currPoint, out plane);
        }
    }
}

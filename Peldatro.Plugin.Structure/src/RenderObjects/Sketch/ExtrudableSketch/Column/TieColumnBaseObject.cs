/*
 * Provides shared drawing for the tie column types, which differ only in their input DTO. Build
 * resets IsExtend, skips the preview when no RodSection is set, picks a plane and delegates to
 * Build(IShapeInput).
 */
using Peldatro.Abstract;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Geometry;
using Rhino;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Rhino.Input.Custom;
using Peldatro.Plugin.Graphics;
using Rhino.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Column
{
    public abstract class TieColumnBaseObject : ColumnBaseObject
    {
        public override void Build()
        {
            var input = Input as TieColumnBaseInputDTO;
            input.IsExtend = false;
            // Without a rod section, nothing is added to the preview.
            if (input.RodSection == null)
                return;
            if (!GetPlane(out Plane plane))
            {
                // Uses the same fallback plane as the other columns.
                plane = _findGrid == null ? new Plane(_currPoint, Vector3d.XAxis, Vector3d.YAxis) : new Plane(_currPoint, _findGrid.Plane.XAxis, _findGrid.Plane.YAxis);
            }
            input.Plane = plane;
            Build(input);
            //画预览曲线
            _previewGeometries.Add(input.Contour);
            
        }

        public override void Build(IShapeInput input)
        {
            // The base build runs first, and the plane is then lifted to floor elevation plus
            // DisplayHeight; for example, 3000 plus 100 gives Z 3100. Contour is not set here.
            base.Build(input);
            var inputDTO = input as TieColumnBaseInputDTO;
            var elevGround = Workspace.Instance.CurrentTypicalFloor.Elevation;
            var elev = elevGround + inputDTO.DisplayHeight;

            var origin = inputDTO.Plane.Origin;
            origin.Z = elev;
            inputDTO.Plane = new Plane(origin, inputDTO.Plane.XAxis, inputDTO.Plane.YAxis);
        }
    }
}

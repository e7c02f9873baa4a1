/*
 * Places a square column at every plane that GetPlanes yields for the selected grid line. Build
 * draws one rectangle preview per plane after the base preview. OnGetPoint, once the base pick
 * succeeds, stores the same rectangle as each DTO's Contour and commits them all together. Both
 * steps do nothing while _selectedGrid is null.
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
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Column
{
    public class GridLineSquareColumnObject : GridLineColumnBaseObject
    {
        public override string EnglishName => "GridLineSquareColumn";

        public override IShapeInput Input { get; set; } = new SquareColumnInputDTO();

        public override void Build()
        {
            base.Build();

            if (_selectedGrid != null)
            {
                foreach (var plane in GetPlanes())
                {
                    var inputdto = Input as SquareColumnInputDTO;
                    // The rectangle is centred on the plane origin and then shifted by the
                    // deviations; XLength 400 with XDeviation 50 spans -150 to 250 along the
                    // plane's X axis.
                    var rect = new Rectangle3d(plane, new Interval(-0.5 * inputdto.XLength + inputdto.XDeviation, 0.5 * inputdto.XLength + inputdto.XDeviation), new Interval(-0.5 * inputdto.YLength + inputdto.YDeviation, 0.5 * inputdto.YLength + inputdto.YDeviation));
                    var geo = rect.ToPolyline().ToPolylineCurve();
                    _previewGeometries.Add(geo);
                }
            }
        }
        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);

            if(!isSuccess)
                return;

            if (_selectedGrid != null)
            {
                var planes = GetPlanes();
                var input = new List<SquareColumnInputDTO>();
                foreach (var plane  in planes)
                {
                    var inputDTO = Input as SquareColumnInputDTO;
                    inputDTO.Contour = new Rectangle3d(plane, new Interval(-0.5 * inputDTO.XLength + inputDTO.XDeviation, 0.5 * inputDTO.XLength + inputDTO.XDeviation), new Interval(-0.5 * inputDTO.YLength + inputDTO.YDeviation, 0.5 * inputDTO.YLength + inputDTO.YDeviation)).ToPolyline().ToPolylineCurve();
                    // Input is one shared object that is rewritten on every pass, so a DeepClone
                    // of it, not Input itself, goes into the list for each plane.
                    input.Add(inputDTO.DeepClone());
                }
                // All planes go to the workspace in a single "add" commit.
                Workspace.Instance.CommitInputAsync(input.ToArray(), "add", "input");
            }
        }
    }
}

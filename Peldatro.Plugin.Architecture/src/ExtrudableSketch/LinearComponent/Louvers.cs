/*
 * Lets the user pick points for a louver base line: each accepted click is stored, and Build()
 * previews a polyline through the picks plus the current cursor position. When picking ends with
 * at least two points, the points become a simplified polyline. That polyline is dropped to the
 * current typical floor's elevation, raised by the bottom height, given a plane and committed to
 * the Workspace. OnCommandRun clears the picks, so each command run starts with an empty list.
 */
using Peldatro.Abstract;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Input;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.LinearComponent
{
    public class Louvers: SketchBaseObject
    {
        public override IShapeInput Input { get; set; } = new LouversInputDTO();
        private List<Point3d> _points = new List<Point3d>();
        private Point3d _currPoint;

        protected override bool _needGetPoint => true;

        public override void Build()
        {
            if (_points != null && _points.Count > 0)
            {
                // Copies the picks so the cursor point is appended only to the preview, not to the
                // stored list; with one pick this gives a two-point rubber-band segment.
                var pts = _points.Select(x => x).ToList();
                pts.Add(_currPoint);
                _previewGeometries.Add(new PolylineCurve(pts));
            }
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess) return;
            if (_points == null)
            {
                _points = new List<Point3d>();
            }
            _points.Add(point);
        }

        public override void Build(IShapeInput input)
        {
            Input = input;

            if (input is LouversInputDTO louversInput)
            {
                louversInput.DisplayHeight = louversInput.BottomHeight;

                if (louversInput.BaseCurve.TryGetPolyline(out var polyline))
                {
                    // The lowest Z of the curve is rounded before the shift; e.g. a lowest Z of
                    // 120.6 rounds to 121, so with a floor elevation of 3000 the shift is +2879
                    // and the lowest vertex lands at 2999.6 before the bottom height is added.
                    var polylineLowestZ = (int)Math.Round(polyline.Min(x => x.Z));
                    var typicalFloorElevation = Workspace.Instance.CurrentTypicalFloor.Elevation;
                    louversInput.BaseCurve.Translate(-Vector3d.ZAxis * (polylineLowestZ - typicalFloorElevation));

                    louversInput.BaseCurve.Translate(Vector3d.ZAxis * louversInput.DisplayHeight); ;
                }
            


            }
        }

        protected override async void OnGetPointCancel()
        {
            // Fewer than two picks cannot form a line, so the base cancel handling runs instead of
            // committing.
            if (_points.Count > 1)
            {
                var polyline = new Polyline(_points);

                // Removes vertices on straight runs within a 0.01 tolerance, so the committed
                // curve keeps only real corners.
                polyline.MergeColinearSegments(.01, true);

                var pl = polyline.ToPolylineCurve();
                (Input as LouversInputDTO).BaseCurve = pl;
                Build(Input);
                Vector3d xAxis = new Vector3d((Input as LouversInputDTO).BaseCurve.TangentAtStart);
                xAxis.Unitize();
                // The start tangent crossed with world Z gives a horizontal vector to the right of
                // the drawing direction; e.g. tangent (1,0,0) gives (0,-1,0). The plane takes this
                // vector as X and the tangent as Y, which keeps its normal pointing up.
                var yAxis = Vector3d.CrossProduct(xAxis, Vector3d.ZAxis);
                yAxis.Unitize();
                (Input as LouversInputDTO).Plane = new Plane((Input as LouversInputDTO).BaseCurve.PointAtStart, yAxis, xAxis);

              await  Workspace.Instance.CommitInputAsync(Input);
            }
            else
            {
                base.OnGetPointCancel();
            }
        }

        protected override void OnMouseMove(Point3d point)
        {
            _currPoint = point;
        }

        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            _points = new List<Point3d>();
        }
    }
}

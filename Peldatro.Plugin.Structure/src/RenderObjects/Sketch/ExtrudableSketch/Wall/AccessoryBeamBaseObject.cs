/*
 * Abstract base for drawing an accessory beam baseline interactively. Each successful pick is
 * appended to _points, and mouse moves record the cursor in _currentPoint. Build() previews a
 * polyline through the picks plus the cursor, with outlines offset by the section widths. Key code
 * 13 or 32 finishes the baseline: it turns the points into BaseCurve, lifts it to display height
 * with Build(input) and commits it as "add". Cancelling, finishing and every failure clear _points
 * and set the _stopGetPoint flag.
 */
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Peldatro.Plugin.Graphics;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Serilog;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Wall
{
    public abstract class AccessoryBeamBaseObject : Plugin.Sketch.RenderObjects.ExtrudableSketchBaseObject
    {
        /// <summary>
        /// Picked vertices in click order for the baseline being drawn.
        /// </summary>
        private List<Point3d> _points = new List<Point3d>();
        protected override bool _needGetPoint => true;
        /// <summary>
        /// Forces IsExtend off and moves the whole curve vertically so its start point sits at the
        /// current floor elevation plus DisplayHeight; for example, elevation 3000, DisplayHeight
        /// 500 and start Z 0 give a translation of 3500, and other vertices keep their Z offsets
        /// from the start.
        /// </summary>
        public override void Build(Abstract.IShapeInput input)
        {
            var mInput = input as AccessoryBeamBaseInputDTO;
            mInput.IsExtend = false;
            var basePoint = mInput.BaseCurve.PointAtStart;
            var displayPoint = Workspace.Instance.CurrentTypicalFloor.Elevation + mInput.DisplayHeight;
            var z = basePoint.Z;
            mInput.BaseCurve.Translate(Vector3d.ZAxis * (displayPoint - z));
        }

        /// <summary>
        /// Latest cursor position, used as the provisional last vertex in the preview.
        /// </summary>
        private Point3d _currentPoint;

        protected override void OnMouseMove(Point3d point)
        {
            base.OnMouseMove(point);
            _currentPoint = point;
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            // A point is stored only when the base reports a successful pick.
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess)
            {
                return;
            }
            _points.Add(point);
        }

        protected override void OnGetPointCancel()
        {
            base.OnGetPointCancel();
            _stopGetPoint = true;
            _points.Clear();
        }

        protected override void OnBeforeGetPoint(BaseGetPoint baseGetPoint)
        {
            base.OnBeforeGetPoint(baseGetPoint);
            // After the first pick, the next pick is anchored to the last vertex and a rubber-band
            // line is drawn from it.
            if (_points.Count > 0)
            {
                baseGetPoint.SetBasePoint(_points.Last(), true);
                baseGetPoint.DrawLineFromPoint(_points.Last(), true);
            }
        }

        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);
            // Removing before adding leaves exactly one subscription even when the command runs
            // repeatedly.
            Workspace.Instance.KeyEvent -= Instance_KeyEvent;
            Workspace.Instance.KeyEvent += Instance_KeyEvent;
        }

        private void Instance_KeyEvent(int obj)
        {
            if (obj == 13 || obj == 32)
            {
                // Fewer than two points cannot form a segment, so drawing is reset and stopped
                // without committing.
                if (_points.Count < 2)
                {
                    Log.Error("请绘制基线");
                    _points.Clear();
                    _stopGetPoint = true;
                    return;
                }
                var input = Input as AccessoryBeamBaseInputDTO;
                Polyline polyline = new Polyline(_points);
                // Consecutive colinear vertices are merged with tolerance 0.01, so picks (0,0),
                // (1,0), (2,0) leave one segment (0,0)-(2,0).
                polyline.MergeColinearSegments(0.01, true);
                if (polyline.IsValid)
                {
                    input.BaseCurve = polyline.ToPolylineCurve();
                }
                else
                {
                    Log.Error("基线无效");
                    _points.Clear();
                    _stopGetPoint = true;
                    return;
                }
                // State is reset before building and committing, so the next baseline starts
                // empty.
                _points.Clear();
                _stopGetPoint = true;

                // Lifts the finished curve to display height before the commit.
                Build(input);
                Plugin.Graphics.Workspace.Instance.CommitInputAsync(input, "add", "input");
            }
        }

        public override void Build()
        {
            var input = Input as AccessoryBeamBaseInputDTO;
            // The section supplies the left and right widths the preview offsets need.
            if (input.RodSection is null)
            {
                Log.Error("请设置截面类型");
                return;
            }
            if (_points.Count > 0)
            {
                // Appending the cursor position gives a live last segment that follows the mouse.
                Polyline polyline = new Polyline(_points.Append(_currentPoint));
                polyline.MergeColinearSegments(0.01, true);
                if (polyline.IsValid)
                {
                    input.BaseCurve = polyline.ToPolylineCurve();
                    Build(input);
                    // The left outline is offset by the negated LeftWidth and the right by
                    // RightWidth in the world XY plane with tolerance 1, taking the first
                    // resulting curve; LeftWidth 100 and RightWidth 150 bound a strip 250 wide.
                    var left = input.BaseCurve.Offset(Plane.WorldXY, -input.RodSection.LeftWidth, 1, CurveOffsetCornerStyle.Sharp)?.FirstOrDefault();
                    var right = input.BaseCurve.Offset(Plane.WorldXY, input.RodSection.RightWidth, 1, CurveOffsetCornerStyle.Sharp)?.FirstOrDefault();
                    _previewGeometries.Add(left);
                    _previewGeometries.Add(right);
                }
            }
        }
    }
}

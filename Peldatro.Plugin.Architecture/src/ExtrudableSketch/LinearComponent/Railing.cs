/*
 * Draws and edits a railing path in Rhino. Each accepted pick point is collected, and red preview
 * segments follow the cursor. Ending the pick with at least two points turns them into a polyline
 * base curve, which is stored in the railing input and committed to the workspace. Build shifts
 * that curve so its lowest vertex sits at the current typical floor elevation plus the bottom
 * height. Grip editing works on the curve's vertices: the handler map keys each vertex to a
 * preview routine, and GripOver writes moved vertices back into the input and derives a new bottom
 * height from the lowest point.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Interfaces;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Input;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.LinearComponent
{
    public class Railing : ExtrudableSketchBaseObject, IGrip
    {
        #region 私有字段

        /// <summary>
        /// Points picked during the current command, in order; cleared when the command starts and
        /// read by the base-point, preview and cancel handlers.
        /// </summary>
        private List<Point3d> _points = new List<Point3d>();

        /// <summary>
        /// Built lazily from the base curve by the GripHandlerMap getter and dropped at command
        /// start so the next read rebuilds it.
        /// </summary>
        private Dictionary<Point3d, Action<Point3d,Point3d>> _gripHandlerMap;

        #endregion

        #region 公开属性

        public override string EnglishName => Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.Railing);

        public GeometryBase GripGeometry => (Input as RailingInputDto).BaseCurve;

        public List<GeometryBase> PreviewGeometries=> _previewGeometries;

        public Dictionary<Point3d, Action<Point3d,Point3d>> GripHandlerMap
        {
            get 
            {
                // A null map, whether from a new command or assigned through the setter, is
                // rebuilt from the current base curve on the next read; a non-null map is kept
                // even if the curve changes afterwards.
                if (_gripHandlerMap == null)
                {
                   _gripHandlerMap = GetGripHandlerMap();
                }
                return _gripHandlerMap;
            }
            set { _gripHandlerMap = value; }
        }

        public override IShapeInput Input { get; set; } = new RailingInputDto();
        protected override bool _needGetPoint=>true;

        #endregion

        #region 事件监听

        protected override void OnBeforeGetPoint(BaseGetPoint baseGetPoint)
        {
            base.OnBeforeGetPoint(baseGetPoint);
            // Once a point exists, the next pick uses the last one as base point with a line to
            // the cursor, so the path is built segment by segment.
            if (_points.Count > 0)
            {
                baseGetPoint.SetBasePoint(_points.Last(), true);
                baseGetPoint.DrawLineFromPoint(_points.Last(), true);
            }
        }

        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);
            // Each run starts a new path and discards grips keyed to the previous curve.
            _points.Clear();
            _gripHandlerMap = null;
        }

        public override void Build()
        {
        }

        public override void Build(IShapeInput input)
        {
            RailingInputDto railingInputDto = input as RailingInputDto;
            var bottomHeight = railingInputDto.BottomHeight;
            // DisplayHeight mirrors BottomHeight here, as it also does after picking and after
            // grip edits.
            railingInputDto.DisplayHeight = railingInputDto.BottomHeight;

            // Starts at MaxValue so the first vertex always replaces it; a curve that is not a
            // polyline takes the lowest Z of its bounding box instead.
            Double CurveMinZ = Double.MaxValue;
            if (railingInputDto.BaseCurve.TryGetPolyline(out var polyline))
            {
                for (int i = 0; i < polyline.Count; i++)
                {
                    if (CurveMinZ > polyline[i].Z)
                    {
                        CurveMinZ = polyline[i].Z;
                    }
                }
            }
            else
            {
                CurveMinZ = railingInputDto.BaseCurve.GetBoundingBox(true).Min.Z;
            }

            // Example: floor elevation 3000, bottom height 900 and lowest vertex at Z 100 give a
            // shift of 3800 upward, putting the lowest vertex at 3900 while the curve keeps its
            // shape.
            var targetZ = Workspace.Instance.CurrentTypicalFloor.Elevation + bottomHeight;
            railingInputDto.BaseCurve.Translate(Vector3d.ZAxis * (targetZ - CurveMinZ));
 
            //设置坐标
            railingInputDto.Plane = GetPlane(railingInputDto.BaseCurve);
            Input = railingInputDto;
        }

        private Plane GetPlane(Curve baseCurve)
        {
            // The plane's Y axis points horizontally from the start toward the second vertex,
            // whose Z is replaced by the start's. Its X axis is that direction crossed with world
            // Z, so the normal stays world +Z whatever the slope. Example: start (0,0,0) and
            // second vertex (10,0,5) give Y axis (1,0,0) and X axis (0,-1,0). Curves that are not
            // polylines, or that have a single vertex, get a world-aligned plane at the start
            // point.
            if (baseCurve.TryGetPolyline(out var polyline) && polyline.Count > 1)
            {
                var endPoint = Plane.WorldXY.ClosestPoint(polyline[1]);
                endPoint.Z = baseCurve.PointAtStart.Z;
                var xAxis = endPoint - baseCurve.PointAtStart;
                xAxis.Unitize();
                var yAxis = Vector3d.CrossProduct(xAxis, Vector3d.ZAxis);
                yAxis.Unitize();
                return new Plane(baseCurve.PointAtStart, yAxis, xAxis);
            }
            return new Plane(baseCurve.PointAtStart, Vector3d.XAxis, Vector3d.YAxis);
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            // A failed pick adds nothing, so _points holds only accepted points.
            if (!isSuccess) return;
            _points.Add(point);
        }

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            if (_points.Count > 0) 
            {
                // Draws each fixed segment, then a rubber-band segment from the last point to the
                // cursor.
                for (int i = 0; i < _points.Count - 1; i++)
                {
                    e.Display.DrawCurve(new LineCurve(_points[i], _points[i + 1]), System.Drawing.Color.Red);
                }
                e.Display.DrawCurve(new LineCurve(_points.Last(), e.CurrentPoint), System.Drawing.Color.Red);
            }
        }

        protected override async void OnGetPointCancel()
        {
            // With fewer than two points no curve can be formed, so cancelling falls through to
            // the base behaviour.
            if (_points.Count > 1)
            {
                // Length is the sum of the picked segment lengths rounded up to a whole number;
                // for example, segments of 5 and 6.2 give 12.
                double totalLength = 0;
                for (int i = 0; i < _points.Count - 1; i++)
                {
                    totalLength += _points[i].DistanceTo(_points[i + 1]); 
                }
                (Input as RailingInputDto).Length =(int)Math.Ceiling(totalLength);
                
                Polyline polyline = new Polyline(_points);
                // Consecutive segments lying in line within 0.01 are merged, so a point picked
                // midway along a straight run does not become a vertex or a grip.
                _ = polyline.MergeColinearSegments(0.01, true);
                var polylineCurve = polyline.ToPolylineCurve();
                var bottomHeight = (Input as RailingInputDto).BottomHeight;
                (Input as RailingInputDto).DisplayHeight = bottomHeight;
                // The picked points are raised by the bottom height alone, on top of their picked
                // Z.
                polylineCurve.Translate(Vector3d.ZAxis * bottomHeight);
                (Input as RailingInputDto).BaseCurve = polylineCurve;
                (Input as RailingInputDto).Plane = GetPlane(polylineCurve);
                await Workspace.Instance.CommitInputAsync(Input, "add", "input");
            }
            else 
            {
                base.OnGetPointCancel();
            }
        }

        #endregion
        #region 夹点处理
      
        public Dictionary<Point3d, Action<Point3d, Point3d>> GetGripHandlerMap()
        {
            // Returns an empty map when the base curve is not a polyline, so such a railing offers
            // no grips.
            var result = new Dictionary<Point3d, Action<Point3d, Point3d>>();
            if ((Input as RailingInputDto).BaseCurve.TryGetPolyline(out var polyline))
            {
                for (int i = 0; i < polyline.Count; i++)
                {
                    // Each vertex is a dictionary key, so a path that returns to an earlier vertex
                    // shares one grip with it.
                    result[polyline[i]] = GripHandler;
                }
                return result;
            }
            return new Dictionary<Point3d, Action<Point3d,Point3d>>();
        }

        public void GripHandler(Point3d original, Point3d point) 
        {
            // Builds a preview only and leaves Input unchanged. Every vertex within 1 unit of the
            // grabbed location on each axis takes the new point. The result is merged as when
            // picking and replaces the preview geometry.
            if ((Input as RailingInputDto).BaseCurve.TryGetPolyline(out var polyline))
            {
                var resultPoints = new List<Point3d>();
                foreach (var vertex in polyline)
                {
                    if (vertex.EpsilonEquals(original,1))//和预览夹点与编辑的夹点相同就使用新的点
                    {
                        resultPoints.Add(point);
                    }
                    else 
                    {
                        resultPoints.Add(vertex);
                    }
                }
                Polyline newPolyline = new Polyline(resultPoints);
                newPolyline.MergeColinearSegments(0.01, true);
                _previewGeometries.Clear();
                _previewGeometries.Add(newPolyline.ToPolylineCurve());
                
            }
        }

        public void GripOver(params PeldatroGrip[] grips)
        {
            // Each vertex takes the current location of the first grip whose original location is
            // within 1 unit of it on each axis; a vertex with no matching grip stays where it is.
            var railingInput = Input as RailingInputDto;
            if (railingInput.BaseCurve.TryGetPolyline(out var polyline))
            {
                var resultPoints = new List<Point3d>();
                foreach (var vertex in polyline)
                {
                    var targetGrip = grips.FirstOrDefault(x => x.OriginalLocation.EpsilonEquals(vertex, 1));
                    if (targetGrip != null)
                    {
                        resultPoints.Add(targetGrip.CurrentLocation);
                    }
                    else 
                    {
                        resultPoints.Add(vertex);
                    }
                }
                Polyline newPolyline = new Polyline(resultPoints);
                newPolyline.MergeColinearSegments(0.01, true);
                //重新设置Input
                railingInput.BaseCurve = newPolyline.ToPolylineCurve();
                // The plane is recomputed because the start point or the second vertex may have
                // moved.
                railingInput.Plane = GetPlane(railingInput.BaseCurve);
               
                Double CurveMinZ = Double.MaxValue;
                for (int i = 0; i < newPolyline.Count; i++)
                {
                    if (CurveMinZ > newPolyline[i].Z)
                    {
                        CurveMinZ = newPolyline[i].Z;
                    }
                }
                // Bottom height is rederived from the new lowest vertex relative to the floor
                // elevation and rounded up; for example, lowest Z 3900.4 on a floor at 3000 gives
                // 901.
                railingInput.BottomHeight = (int)Math.Ceiling(CurveMinZ - Workspace.Instance.CurrentTypicalFloor.Elevation);
                railingInput.DisplayHeight = railingInput.BottomHeight;
            }
        }
        /// <summary>
        /// Copies the vertices. After each vertex from the second onward whose next vertex differs
        /// in Z by more than 1, it inserts a point 100 units from that vertex, moving horizontally
        /// toward the next one at the vertex's own Z. The first and last vertices are copied
        /// unchanged, and a curve that is not a polyline contributes no points.
        /// </summary>
        private PolylineCurve PushBaseCurve(Curve curve)
        {
            List<Point3d> polyline = new List<Point3d>();
            if (curve.TryGetPolyline(out var points))
            {
                polyline.Add(points[0]);
                for (int i = 1; i < points.Count - 1; i++)
                {
                    polyline.Add(points[i]);
                    if (Math.Abs(points[i].Z - points[i + 1].Z) > 1)
                    {
                        Point3d point3d = new Point3d(points[i + 1]) { Z = points[i].Z };
                        var vector = point3d - points[i];
                        vector.Unitize();
                        Point3d newPoint = new Point3d(points[i]);
                        newPoint.Transform(Transform.Translation( vector*100));
                        polyline.Add(newPoint);
                    }
                }
                polyline.Add(points.Last());
            }
            return new Polyline(polyline).ToPolylineCurve();
        }
        #endregion
    }
}

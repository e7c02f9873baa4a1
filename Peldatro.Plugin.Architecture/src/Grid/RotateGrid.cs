/*
 * Rotates an existing orthogonal grid through three picks: a pivot, a reference direction, and a
 * target direction that can be replaced by a typed angle in degrees. A SetStatus value moves from
 * the first stage to the third as OnGetPoint accepts points, and RunCommand keeps prompting until
 * the third pick sets _stopGetPoint. While the user picks, dynamic draw rebuilds a preview of the
 * reference line, the rotated line, an arc and the grid curves loaded in OnCommandRun. The last
 * pick adds the signed angle to RotationAngle, moves BasePoint and commits the input.
 */
using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid
{
    public class RotateGrid : ChangedGridBase
    {
        public override string EnglishName => "RotateGrid";

        /// <summary>
        /// Current stage; OnGetPoint advances it, and RunCommand and Build read it to choose the
        /// prompt and the preview.
        /// </summary>
        private SetStatus Status;
        private Point3d _firstPoint;
        private Point3d _secondPoint;
        private Point3d _thirdPoint;
        /// <summary>
        /// Origin at the pivot, X axis toward the second point, and Y axis that direction turned 90
        /// degrees counterclockwise about Z; rotation angles are measured from its X axis.
        /// </summary>
        private Plane _rotatePlane;
        /// <summary>
        /// Distance from the pivot to the second point, used as the preview arc radius.
        /// </summary>
        private double _radius;

        private List<Curve> _gridCurves;

        protected override void OnCommandRun(Rhino.RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            base.OnCommandRun(doc, mode);

            // Horizontal and vertical curves of the grid whose Id matches the input are copied for
            // the preview; with no match, _gridCurves keeps its previous value.
            var gridOutput = SketchPlugin.GetOrthogonalGridOutputDTOs().Where(x => x.Id == Input.Id).FirstOrDefault();
            if (gridOutput is not null)
            {
                _gridCurves = new List<Curve>();
                _gridCurves.AddRange(gridOutput.Horizontals);
                _gridCurves.AddRange(gridOutput.Verticals);
            }
            // Every run starts at the first stage.
            Status = SetStatus.WaitFirstPointSet;

        }


        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ResolveInput();

            Result rc = Result.Success;
            OnCommandRun(doc, mode);

            if (_needGetPoint)
            {
                while (_stopGetPoint == false)
                {
                    // A new getter is made on each pass, so the number option and prompt are set
                    // only while the third stage is pending.
                    BaseGetPoint getPoint = new BaseGetPoint();
                    getPoint.ClearCommandOptions();
                    getPoint.AcceptCustomMessage(true);
                    getPoint.AcceptEnterWhenDone(true);
                    getPoint.EnableTransparentCommands(true);
                    getPoint.OnGetPointDynamicDraw += GetPoint_OnGetPointDynamicDraw;
                    OnBeforeGetPoint(getPoint);

                    if (Status == SetStatus.WaitThirdPointSet)
                    {
                        getPoint.AcceptNumber(true, true);
                        getPoint.SetCommandPrompt("旋转角度");
                    }

                    var res = getPoint.Get();

                    rc = getPoint.CommandResult();
                    if (rc == Result.Cancel)
                    {
                        OnGetPointCancel();
                        return rc;
                    }

                    Point3d point = default;

                    // In the first two stages the result is always read as a point.
                    if (Status != SetStatus.WaitThirdPointSet)
                    {
                        point = getPoint.Point();
                    }
                    else if (Status == SetStatus.WaitThirdPointSet && res == GetResult.Number)
                    {
                        //输入了数字
                        var angle = getPoint.Number() / 180D * Math.PI;
                        // A typed angle becomes a point by turning the pivot-to-second-point
                        // segment counterclockwise about Z; 90 with pivot (0,0) and second point
                        // (10,0) gives (0,10).
                        LineCurve lineCurve = new LineCurve(_firstPoint, _secondPoint);
                        lineCurve.Rotate(angle, Vector3d.ZAxis, _firstPoint);
                        point = lineCurve.PointAtEnd;

                    }
                    else if (Status == SetStatus.WaitThirdPointSet && res == GetResult.Point)
                    {
                        point = getPoint.Point();
                    }
                    else
                    {
                        // Any other result in the third stage prompts again without changing the
                        // stage.
                        continue;
                    }
                    Log.Information(point.ToString());

                    // The elevation only affects what base.OnGetPoint receives, because OnGetPoint
                    // sets Z back to zero afterwards.
                    point.Z = Workspace.Instance.CurrentTypicalFloor.Elevation;

                    OnGetPoint(point, out var isSuccess);
                }
            }

       

            return rc;
        }

        private void GetPoint_OnGetPointDynamicDraw(object sender, GetPointDrawEventArgs e)
        {
            Point3d point3d = e.CurrentPoint;
            point3d.Z = Workspace.Instance.CurrentTypicalFloor.Elevation;
            // Both OnMouseMove overloads are called, the point one with Z lifted to the current
            // floor elevation; the preview is then cleared, rebuilt and drawn.
            OnMouseMove(e);
            OnMouseMove(point3d);
            Clear();
            Build();
            Preview(e.Display);
        }



        public override void Build()
        {

            // The base preview comes first, and geometry for the current stage is added on top of
            // it.
            base.Build();

            if (Status != SetStatus.WaitFirstPointSet)
            {
                //从第一个点到当前点预览
                if (Status == SetStatus.WaitSecodPointSet)
                {
                    _previewGeometries.Add(new LineCurve(_firstPoint, _currentPoint));
                }
                //第三个点
                if (Status == SetStatus.WaitThirdPointSet)
                {
                    var line1 = new Line(_firstPoint, _secondPoint);
                    // Only the end is extended by 1000, so the reference line reaches past the
                    // second point.
                    line1.Extend(0, 1000);
                    var linecurve1 = new LineCurve(line1);
                    _previewGeometries.Add(linecurve1);

                    var currentVector = _currentPoint - _firstPoint;
                    currentVector.Unitize();
                    // VectorAngle in WorldXY returns a counterclockwise angle from 0 to 2π; angles
                    // above π are folded back and the rotation axis is flipped, so 270 degrees
                    // becomes 90 degrees clockwise.
                    var angleRadians = Vector3d.VectorAngle(_rotatePlane.XAxis, currentVector, Plane.WorldXY);
                    int weight = 1;
                    if (angleRadians > Math.PI)
                    {
                        angleRadians = 2 * Math.PI - angleRadians;
                        weight = -1;
                    }

                    LineCurve rotateLine = linecurve1.DeepClone();
                    rotateLine.Rotate(angleRadians, Vector3d.ZAxis * weight, rotateLine.PointAtStart);
                    _previewGeometries.Add(rotateLine);

                    // The arc sweeps the signed angle in _rotatePlane at the pivot-to-second-point
                    // radius.
                    var arc = new Arc(_rotatePlane, _radius, angleRadians * weight);
                    _previewGeometries.Add(new ArcCurve(arc));


                    _gridCurves.ForEach(x =>
                    {
                        // Each grid curve is previewed as the straight segment between its ends,
                        // rotated about the pivot.
                        LineCurve lineCurve = new LineCurve(x.PointAtStart, x.PointAtEnd);
                        lineCurve.Rotate(angleRadians, Vector3d.ZAxis * weight, rotateLine.PointAtStart);
                        _previewGeometries.Add(lineCurve);
                    });

                }


            }




        }



        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if (isSuccess == false)
            {
                return;
            }
            // Stored points lie at Z zero whatever elevation RunCommand set.
            point.Z = 0;
            if (Status == SetStatus.WaitFirstPointSet)
            {
                _firstPoint = point;
                Status = SetStatus.WaitSecodPointSet;
            }
            else if (Status == SetStatus.WaitSecodPointSet)
            {
                _secondPoint = point;
                var vector = _secondPoint - _firstPoint;
                vector.Unitize();
                var perpVector = new Vector3d(vector);
                perpVector.Rotate(Math.PI / 2, Vector3d.ZAxis);
                _rotatePlane = new Plane(_firstPoint, vector, perpVector);
                Status = SetStatus.WaitThirdPointSet;


                _radius = _secondPoint.DistanceTo(_firstPoint);
            }

            else if (Status == SetStatus.WaitThirdPointSet)
            {
                // Set first so the picking loop ends after this point.
                _stopGetPoint = true;

                _thirdPoint = point;
                var vector2 = _thirdPoint - _firstPoint;
                vector2.Unitize();
                // Folded the same way as in Build, so the committed rotation matches the preview.
                var angleRadians = Vector3d.VectorAngle(_rotatePlane.XAxis, vector2, Plane.WorldXY);
                int weight = 1;
                if (angleRadians > Math.PI)
                {
                    angleRadians = 2 * Math.PI - angleRadians;
                    weight = -1;
                }
                // A line of length 1000 from Plane.Origin is rotated about the pivot, and only its
                // start point is used, which gives the rotated origin as the new BasePoint.
                var changedLine = new LineCurve(new Line(Plane.Origin, Plane.XAxis, 1000));
                changedLine.Rotate(angleRadians, Vector3d.ZAxis * weight, _firstPoint);
                var angleInDegrees = angleRadians * 180 / Math.PI;
                var input = (Input as OrthogonalGridInputDTO);
                // Signed degrees add up: a stored 30 plus a measured 270 folded to 90 clockwise
                // gives 30 - 90 = -60.
                input.RotationAngle = input.RotationAngle + angleInDegrees * weight;
                (Input as OrthogonalGridInputDTO).BasePoint = changedLine.PointAtStart;

                (Input as OrthogonalGridInputDTO).TypicalFloorId = 0;
                (Input as OrthogonalGridInputDTO).TypicalFloorName = "";
                // Not awaited, so the command returns before the commit finishes.
                Workspace.Instance.CommitInputAsync(Input, "add", "input");
            }

        }

        /// <summary>
        /// Stages of the three-pick rotation, in the order OnGetPoint steps through them.
        /// </summary>
        private enum SetStatus
        {
            WaitFirstPointSet,
            WaitSecodPointSet,
            WaitThirdPointSet
        }
    }
}

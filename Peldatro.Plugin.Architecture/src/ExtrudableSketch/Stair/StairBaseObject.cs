/*
 * Holds the shared behaviour of interactive stair sketch objects: tracking the cursor, choosing a
 * placement plane near walls, checking parameters and committing inputs to the workspace.
 * OnMouseMove stores the cursor in _currentPoint, and GetPlane reads it, so a plane taken during a
 * build follows the latest mouse position. Build clears ErrorMsg, stores the input, rebuilds the
 * up-direction guide curves and then validates. UpdateInputs and OnGetPoint then read ErrorMsg to
 * decide whether to commit. The structural generation hooks are virtual and return empty lists
 * unless overridden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Wall;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Rhino.DocObjects;
using Rhino.Geometry;
using Serilog;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Stair
{
    public abstract class StairBaseObject : ExtrudableSketchBaseObject
    {
        /// <summary>
        /// Latest cursor position; GetPlane searches for walls around this point and falls back to
        /// a plane placed here.
        /// </summary>
        protected Point3d _currentPoint = new Point3d();

        protected abstract void AssociateEexternalRailing(StairBaseInputDTO input);
        protected override bool _needGetPoint => true;
        protected string ErrorMsg { get; set; }

        /// <summary>
        /// Up-direction marker curves; GenerateGoUpGuideCurve overrides rebuild them, using the
        /// circle radius and arrow-arm offset below.
        /// </summary>
        protected List<Curve> _goUpGuideCurves = new();
        protected int _goUpGuideCircleSize = 50;
        protected int _goUpGuideArrowSize = 75;
        /// <summary>
        /// Builds each non-null input in turn and commits the batch only if none of them left an
        /// error. One failing input blocks the whole batch, and every collected message is logged
        /// instead. Build clears ErrorMsg first, so each message belongs to the input just built.
        /// </summary>
        public override void UpdateInputs(params KeyValuePair<IShapeInput, (string, object)>[] shapeInputs)
        {
            List<string> errorMsgs = new();
            bool allGeneratorRequestSuccess = true;

            List<IShapeInput> inputs = [];
            List<IShapeInput> updateInputs = [];

            foreach (var pair in shapeInputs)
            {
                IShapeInput input = pair.Key;
                if (input == null)
                    continue;

                Build(input);

                if (ErrorMsg != null)
                {
                    errorMsgs.Add(ErrorMsg.ToLower());
                    allGeneratorRequestSuccess = false;
                }
                else
                    inputs.Add(input);
            }

            if (allGeneratorRequestSuccess)
                Workspace.Instance.CommitAsync([.. inputs], [.. updateInputs]);
            else
                errorMsgs.ForEach(x => Log.Error(x));
        }

        /// <summary>
        /// Commits the current Input once a point is picked, unless the base pick failed or the
        /// last Build left an error message, which is then logged instead.
        /// </summary>
        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess) return;

            if (ErrorMsg != null)
            {
                Log.Error(ErrorMsg);
                return;
            }

            Workspace.Instance.CommitInputAsync(Input, "add", "input");
        }
        /// <summary>
        /// ErrorMsg is cleared before validating so that a stale message cannot block this input.
        /// Guide curves are rebuilt before CheckParameters, so they update even when validation
        /// fails. Callers learn the outcome only through ErrorMsg.
        /// </summary>
        public override void Build(IShapeInput input)
        {
            ErrorMsg = null;
            Input = input;
            GenerateGoUpGuideCurve();
            CheckParameters();
        }
        /// <summary>
        /// With no wall within 200 of the cursor, this returns world XY at the cursor. Near a wall,
        /// the closest contour vertex decides the branch: if the cursor is far from every vertex,
        /// the wall's border plane at the cursor is used. If a vertex is close, the two walls
        /// meeting there are compared. Each wall-based result is turned a quarter turn about Z.
        /// </summary>
        public virtual Plane GetPlane()
        {
            WallOutputDto wall = SketchPlugin.FindWall(_currentPoint, 200);
            double wallThickness = 200;
            if (wall != null)
            {
                double distanceToSquared = double.MaxValue;
                Point3d start = new();
                // A contour that is not a polyline leaves distanceToSquared at MaxValue, which
                // sends the code to the plain wall-border branch.
                if (wall.Contour.TryGetPolyline(out Polyline polyline))
                {
                    foreach (var item in polyline)
                    {
                        double distance = item.DistanceToSquared(_currentPoint);
                        if (distance < distanceToSquared)
                        {
                            distanceToSquared = distance;
                            start = item;
                        }
                    }
                }
                // Squared values are compared; for example, a vertex 150 away gives 22500 < 40000,
                // so the corner branch runs. If the corner search then finds no pair of walls, the
                // method falls through to the world XY fallback.
                if (distanceToSquared < (wallThickness * wallThickness))
                {
                    WallOutputDto left = null;
                    WallOutputDto right = null;
                    Point3d joinPoint = _currentPoint.DeepClone();
                    SketchPlugin.FindTwoIntersectingWalls(_currentPoint, 500, wallThickness + 50, ref joinPoint, ref left, ref right);
                    if (left != null && right != null)
                    {
                        Plane upPlane = left.PlaneAtBorder(start, out _);
                        Plane downPlane = right.PlaneAtBorder(start, out _);
                        // The Z sign of the cross product orders the two walls, so downWallPlane
                        // and upWallPlane do not depend on which wall the search labelled left.
                        // startOrEnd then points to the cursor from the nearer end of the base
                        // curve.
                        Vector3d cross = Vector3d.CrossProduct(upPlane.XAxis, downPlane.XAxis);
                        Plane downWallPlane = new Plane();
                        Plane upWallPlane = new Plane();
                        if (cross.Z < 0)
                        {
                            downWallPlane = upPlane;
                            upWallPlane = downPlane;
                        }
                        else
                        {
                            downWallPlane = downPlane;
                            upWallPlane = upPlane;
                        }
                        double distanceStart = wall.BaseCurve.PointAtStart.DistanceToSquared(_currentPoint);
                        Vector3d startOrEnd = _currentPoint - wall.BaseCurve.PointAtStart;
                        if (wall.BaseCurve.PointAtEnd.DistanceToSquared(_currentPoint) < distanceStart)
                        {
                            startOrEnd = _currentPoint - wall.BaseCurve.PointAtEnd;
                        }
                        Vector3d toUp = Vector3d.CrossProduct(downWallPlane.XAxis, startOrEnd);
                        Vector3d toDown = Vector3d.CrossProduct(startOrEnd, -upWallPlane.XAxis);
                        if (toUp.Z > 0 && toDown.Z > 0)
                        {
                            downWallPlane.Rotate(Math.PI / 2, Vector3d.ZAxis);
                            return downWallPlane;
                        }
                        upWallPlane.Rotate(Math.PI / 2, Vector3d.ZAxis);
                        return upWallPlane;
                    }
                }
                else
                {
                    Plane plane3 = wall.PlaneAtBorder(_currentPoint, out _);
                    plane3.Rotate(Math.PI / 2, Vector3d.ZAxis);
                    return plane3;
                }
            }
            return new Plane(_currentPoint, Plane.WorldXY.XAxis, Plane.WorldXY.YAxis);
        }
        protected override void OnMouseMove(Point3d point) => _currentPoint = point;
        protected override void OnGetPointCancel() { }

        /// <summary>
        /// Returns false with the InstanceId of the first stair on another typical floor whose
        /// contour holds p in world XY, using tolerance 1; a point on the boundary counts. When no
        /// stair holds p, it returns true with instanceId 0.
        /// </summary>
        protected bool IsNewStairInstance(Point3d p, out long instanceId)
        {
            List<StairBaseOutputDTO> stairs = Workspace.Instance.Shapes
                                 .OfType<StairBaseOutputDTO>()
                                 .Where(x => x.TypicalFloorId != Workspace.Instance.CurrentTypicalFloor.Id)
                                 .ToList();
            List<StairBaseOutputDTO> tempStairs = new();

            foreach (var stair in stairs)
                if (stair.Contour.Contains(p, Plane.WorldXY, 1) != PointContainment.Outside)
                {
                    tempStairs.Add(stair);
                    break;
                }
            if (tempStairs.Count > 0)
            {
                instanceId = tempStairs[0].InstanceId;
                return false;
            }
            instanceId = 0;
            return true;
        }

        /// <summary>
        /// The base hooks only log and return empty lists, so callers must cope with getting no
        /// members.
        /// </summary>
        public virtual List<ExtrudableSketchBaseInputDTO> CreateStructFlight(FlightStructureType type, List<StraightFlightDTO> flights)
        {
            Log.Information("楼梯的梯段结构生成未实现");
            return new List<ExtrudableSketchBaseInputDTO>();
        }
        public virtual List<ExtrudableSketchBaseInputDTO> CreateStructLanding(List<RectangleLandingDTO> landings)
        {
            Log.Information("楼梯的平台结构生成未实现");
            return new List<ExtrudableSketchBaseInputDTO>();
        }
        public virtual List<ExtrudableSketchBaseInputDTO> GenerateStruct(IShapeInput input)
        {
            return new List<ExtrudableSketchBaseInputDTO>();
        }

        /// <summary>
        /// Offsets the plane origin by distance along Y, then runs length along X; for example,
        /// distance 100 and length 3000 give a segment from (0,100) to (3000,100) in plane
        /// coordinates.
        /// </summary>
        protected PolylineCurve CreateCurveOfBeam(Plane plane, double distance, double length)
        {
            Point3d start = new(plane.Origin);
            start.Transform(Transform.Translation(plane.YAxis * distance));
            Point3d end = new(start);
            end.Transform(Transform.Translation(plane.XAxis * length));
            return new PolylineCurve(new List<Point3d>() { start, end });
        }

        /// <summary>
        /// For a repeated typical floor the top elevation is Elevation plus NumberOfFloor times
        /// Height, rounded: 0 + 3 × 3000 gives 9000. A single floor stores -1. The upper floor's id
        /// and name are set only when an upper floor exists; otherwise those fields keep their
        /// previous values.
        /// </summary>
        protected void SetUpFloorParameters(IShapeInput input)
        {
            StairBaseInputDTO stairInput = input as StairBaseInputDTO;

            var upTypicalFloor = Workspace.Instance.UpTypicalFloor;
            var currentTypicalFloor = Workspace.Instance.CurrentTypicalFloor;

            if (currentTypicalFloor.NumberOfFloor > 1)
                stairInput.UpTypicalFloorElevation = (int)Math.Round(currentTypicalFloor.Elevation + currentTypicalFloor.NumberOfFloor * currentTypicalFloor.Height);
            else
                stairInput.UpTypicalFloorElevation = -1;
            if (upTypicalFloor != null)
            {
                stairInput.UpTypicalFloorId = upTypicalFloor.Id;
                stairInput.UpTypicalFloorName = upTypicalFloor.Name;
            }
        }

        protected virtual void GenerateGoUpGuideCurve() { }
        /// <summary>
        /// Each failing check overwrites errorMsg, so only the last failing field is reported, with
        /// the shared suffix appended. An input that is not a stair input returns false without
        /// setting ErrorMsg.
        /// </summary>
        protected virtual bool CheckParameters()
        {
            if (Input is StairBaseInputDTO stairInput)
            {
                string errorMsg = null;
                if (stairInput.Width <= 0)
                    errorMsg = "楼梯宽度";
                if (stairInput.RiserHeight <= 0)
                    errorMsg = "踏高高度";
                if (stairInput.TreadWidth <= 0)
                    errorMsg = "踢步宽度";

                if (errorMsg != null)
                {
                    ErrorMsg = errorMsg + "必须为正";
                    return false;
                }
                else
                    return true;
            }
            return false;
        }
    }
}

/*
 * Moves a whole grid by dragging one of its own line intersections to a new position, snapping the
 * target to intersections of the other grids. OnCommandRun gathers this grid's curves and
 * intersections, plus the intersections of every other grid, and the command then runs in two
 * states. In WaitChoosePoint, a click near one of this grid's intersections records the move
 * origin. In WaitSetPoint, Build previews translated copies of the curves, and the next click
 * shifts the base point by the same vector and commits the input.
 */
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid
{
    public class ChoosedPointChangedGrid : ChangedGridBase
    {
        public override string EnglishName => "ChoosedPointChangedGrid";

        /// <summary>
        /// The state advances only when the first click lands near an intersection, and the second
        /// click ends point picking.
        /// </summary>
        private enum SetStatus
        {
            WaitChoosePoint,
            WaitSetPoint
        }
        private SetStatus Status;

        List<Point3d> _intersectionPoints;
        List<Point3d> _existIntersectionPoints;
        List<Curve> _gridCurves;

        Point3d _moveFromPoint;
        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
            base.OnCommandRun(doc, mode);
            Status = SetStatus.WaitChoosePoint;
            var gridDTOs = SketchPlugin.GetOrthogonalGridOutputDTOs();
            var gridOutput = gridDTOs.Where(x => x.Id == Input.Id).FirstOrDefault();
            if(gridOutput != null)
            {
                _gridCurves = new List<Curve>();
                _gridCurves.AddRange(gridOutput.Horizontals);
                _gridCurves.AddRange(gridOutput.Verticals);
            }
            // When this grid has no intersections the method returns here, before the other grids'
            // points are gathered.
            _intersectionPoints =  GetIntersectionPoints(gridDTOs, Input.Id);
            if(_intersectionPoints.Count == 0)
            {
                return;
            }
            var ids = gridDTOs.Select(x => x.Id).ToList();
            ids.RemoveWhere(x => x == Input.Id);
            _existIntersectionPoints = new List<Point3d>();
            foreach(var id in ids)
            {
                _existIntersectionPoints.AddRange(GetIntersectionPoints(gridDTOs, id));
            }

        }
        /// <summary>
        /// Each curve is reduced to the straight line between its endpoints, and every horizontal
        /// is tested against every vertical, so n horizontals and m verticals give up to n×m
        /// points. LineLine is called with tolerance 0.1 and finite segments, so only pairs that
        /// cross within their extents count, and each point is taken on the horizontal line. A null
        /// list or an unknown id yields an empty list.
        /// </summary>
        private List<Point3d> GetIntersectionPoints(List<OrthogonalGridOutputDTO> grids, long gridId)
        {
            List<Point3d> intersectionPoints = new List<Point3d>();
            if (grids == null)
                return intersectionPoints;
            var gridOutput = grids.Where(x => x.Id == gridId).FirstOrDefault();
            if(gridOutput != null)
            {
                var vertialLines = new List<Line>();
                var horizontalLines = new List<Line>();
                foreach(var line in gridOutput.Horizontals)
                {
                    horizontalLines.Add(new Line(line.PointAtStart, line.PointAtEnd));
                }
                foreach(var line in gridOutput.Verticals)
                {
                    vertialLines.Add(new Line(line.PointAtStart, line.PointAtEnd));
                }
                foreach(var hLine in horizontalLines)
                {
                    foreach(var vLine in vertialLines)
                    {
                        if(Intersection.LineLine(hLine, vLine, out double a, out double b, 0.1, true))
                        {
                            intersectionPoints.Add(hLine.PointAt(a));
                        }
                    }
                }
            }
            return intersectionPoints;

        }
        public override void Build()
        {
            switch(Status)
            {
                case SetStatus.WaitChoosePoint:
                    if(FindNearPoint(_intersectionPoints, _currentPoint, out Point3d point))
                    {
                        // Two circles, of radius 250 and radius 5, mark the intersection under the
                        // cursor.
                        _previewGeometries.Add(new ArcCurve(new Circle(new Plane(point, Vector3d.XAxis, Vector3d.YAxis), 250)));
                        _previewGeometries.Add(new ArcCurve(new Circle(new Plane(point, Vector3d.XAxis, Vector3d.YAxis), 5)));
                    }
                    break;
                case SetStatus.WaitSetPoint:
                    // The preview snaps to another grid's intersection when one is near, mirroring
                    // the snapping done on click, and moves every curve by the vector from the
                    // chosen origin.
                    var translatedPoint = new Point3d(_currentPoint);
                    if(FindNearPoint(_existIntersectionPoints, _currentPoint, out Point3d existPoint))
                    {
                        translatedPoint = existPoint;
                    }
                    foreach(var curve in _gridCurves)
                    {
                        var c = curve.DeepClone();
                        c.Translate(translatedPoint - _moveFromPoint);
                        _previewGeometries.Add(c);
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if(!isSuccess)
            {
                return;
            }
            switch(Status)
            {
                case SetStatus.WaitChoosePoint:
                    // A click away from all intersections leaves the state unchanged and point
                    // picking continues, so the user can try again.
                    if(FindNearPoint(_intersectionPoints, point, out Point3d start))
                    {
                        start.Z = 0;
                        _moveFromPoint = start;
                        Status = SetStatus.WaitSetPoint;
                    }

                    break;
                case SetStatus.WaitSetPoint:
                    _stopGetPoint = true;
                    var toPoint = new Point3d(point);
                    if(FindNearPoint(_existIntersectionPoints, point, out Point3d existPoint))
                    {
                        toPoint = existPoint;
                    }
                    toPoint.Z = 0;
                    // The base point moves by the same vector as the picked intersection. For
                    // example, an origin at (1000,1000) dropped at (4000,2000) shifts the base
                    // point by (3000,1000).
                    var basePoint = new Point3d((Input as OrthogonalGridInputDTO).BasePoint);
                    basePoint.Transform(Transform.Translation(toPoint - _moveFromPoint));
                    (Input as OrthogonalGridInputDTO).BasePoint = basePoint;
                    (Input as OrthogonalGridInputDTO).TypicalFloorId = 0;
                    (Input as OrthogonalGridInputDTO).TypicalFloorName = "";
                    Workspace.Instance.CommitInputAsync(Input, "add", "input");
                    break;
                    default:
                    break;
            }
        }
        /// <summary>
        /// The cursor is flattened to Z=0, and the method returns the first point in list order
        /// whose squared distance is below 5000 (within about 70.7 units), which is not necessarily
        /// the closest one. On no match, nearPoint is the origin and the result is false.
        /// </summary>
        private bool FindNearPoint(List<Point3d> points, Point3d position, out Point3d nearPoint)
        {
            var point = new Point3d(position);
            point.Z = 0;
            nearPoint = Point3d.Origin;
            foreach(var p in points)
            {
                if(p.DistanceToSquared(point) < 5000)
                {
                    nearPoint = p;
                    return true;
                }
            }
            return false;

        }
    }

}

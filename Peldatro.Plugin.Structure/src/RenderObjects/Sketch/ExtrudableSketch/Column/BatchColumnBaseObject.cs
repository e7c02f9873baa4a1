/*
 * Lets the user drag a selection box on the world XY plane and collects the orthogonal grid lines
 * it touches, so batch column subclasses can place a column at each grid point inside it. The
 * first successful pick stores the start corner, and mouse moves then track the opposite corner.
 * Build turns the two corners into a rectangle, regroups the touched grid curves per grid in
 * _selectedGrid and previews the rectangle. GetPlanes reads that state, so it needs Build to have
 * run with both corners set. The second pick ends point picking only when at least one grid curve
 * was caught.
 */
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
using System;
using System.Collections.Generic;
using System.Linq;
using static System.Collections.Specialized.BitVector32;
using WindowsPoint = System.Windows.Point;
namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Column
{
    public abstract class BatchColumnBaseObject : SketchBaseObject
    {
        /// <summary>
        /// Per grid, the horizontal and vertical curves caught by the box; each Build with an end
        /// corner rebuilds it, and it stays null until the first such Build.
        /// </summary>
        protected Dictionary<OrthogonalGridOutputDTO, (List<Curve> horizontal, List<Curve> vertical)> _selectedGrid;
        protected override bool _needGetPoint => true;
        public override bool IsBuildInputObject => false;

        /// <summary>
        /// The default point stands for "not picked yet"; OnBeforeGetPoint, OnMouseMove and
        /// OnGetPoint all branch on that.
        /// </summary>
        private Point3d _startPoint;
        private Point3d _endPoint;
        private Curve _rectangle;

        public List<Plane> GetPlanes()
        {
            // Asks each grid for the planes at its selected curves and keeps those whose origin
            // lies inside the box with tolerance 1; an origin on the border counts as coincident,
            // not inside, and is dropped.
            return _selectedGrid.SelectMany(x => x.Key.PlanesAtGridCurves(x.Value.horizontal, x.Value.vertical)).Where(x => this._rectangle.Contains(x.Origin, Plane.WorldXY, 1) == PointContainment.Inside).ToList();
        }
        public void SetInput(IShapeInput input)
        {
            this.Input = input;
        }
        public void ExcuteCommand()
        {
            this.RunCommand(Workspace.Instance.RhinoDoc, RunMode.Interactive);
        }

        protected override void OnBeforeGetPoint(BaseGetPoint baseGetPoint)
        {
            base.OnBeforeGetPoint(baseGetPoint);
            // The prompt asks for the box's start point until one is stored, then for its end
            // point.
            if (_startPoint == default)
            {
                baseGetPoint.SetCommandPrompt("请选择框选的起点");
            }
            else
            {
                baseGetPoint.SetCommandPrompt("请选择框选的终点");
            }
        }
        protected override void OnMouseMove(Point3d point)
        {
            base.OnMouseMove(point);
            // The end corner follows the cursor only after the start corner is fixed.
            if(_startPoint != default)
            {
                _endPoint = point;
            }    
        }
        public override void Build()
        {
            // Without an end corner no box exists, so _selectedGrid and _rectangle keep whatever
            // they held before.
            if(_endPoint != default)
            {
               _rectangle = new Rectangle3d(Plane.WorldXY, _startPoint, _endPoint).ToPolyline().ToPolylineCurve();
                var ortho = SketchPlugin.GetOrthogonalGridOutputDTOs();
                _selectedGrid = new Dictionary<OrthogonalGridOutputDTO, (List<Curve> horizontal, List<Curve> vertical)>();
                foreach (var grid in ortho)
                {
                    foreach (var curve in grid.Horizontals)
                    {
                        // A curve is caught if it crosses the box (intersection and overlap
                        // tolerance 1) or, failing that, if its bounding box lies within the box's
                        // bounding box, e.g. a grid line drawn wholly inside the box.
                        if (Rhino.Geometry.Intersect.Intersection.CurveCurve(_rectangle, curve, 1, 1).Count <= 0)
                        {
                            if (!_rectangle.GetBoundingBox(false).Contains(curve.GetBoundingBox(false)))
                            {
                                continue;
                            }
                        }
                        if (_selectedGrid.ContainsKey(grid))
                        {
                            _selectedGrid[grid].horizontal.Add(curve);
                        }
                        else
                        {
                            // The first caught curve of a grid creates its entry with an empty
                            // list for the other direction, so both lists always exist.
                            _selectedGrid.Add(grid, (new List<Curve> { curve }, new List<Curve>()));
                        }
                    }
                    foreach (var curve in grid.Verticals)
                    {
                        if (Rhino.Geometry.Intersect.Intersection.CurveCurve(_rectangle, curve, 1, 1).Count <= 0)
                        {                            
                            if (!_rectangle.GetBoundingBox(false).Contains(curve.GetBoundingBox(false)))
                            {
                                continue;
                            }
                        }
                        if (_selectedGrid.ContainsKey(grid))
                        {
                            _selectedGrid[grid].vertical.Add(curve);
                        }
                        else
                        {
                            _selectedGrid.Add(grid, (new List<Curve>(), new List<Curve> {curve }));
                        }
                    }
                }
                this._previewGeometries.Add(_rectangle);
            }
        }

        protected override void OnGetPoint(Point3d point, out bool isSuccess)
        {
            base.OnGetPoint(point, out isSuccess);
            if (!isSuccess) return;
            if(_startPoint != default)
            {
                // The second pick finishes only if something was selected; otherwise _stopGetPoint
                // is left as it was.
                if(_selectedGrid != null && _selectedGrid.Count > 0)
                {
                    this._stopGetPoint = true;
                }     
            }
            else
            {
                // The first pick only records the start corner.
                _startPoint = point;
            }
        }
    }
}

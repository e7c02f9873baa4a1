using Peldatro.Abstract;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.Sketch;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Wall
{
    public abstract class NonBearingWallBaseObject : WallBaseObject
    {
        /// <summary>
        /// Snap radius for grip edits, tighter than the 50 used while the mouse moves.
        /// </summary>
        private int pointFindTolerance = 10;

      

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);

            

            // Once the start is set, the mouse places the end point; before that, it places the
            // start point.
            if (_isStartSet)
            {
                // Looks for a non-bearing wall within 200 of the cursor.
                var pointInfo = SketchPlugin.FindNoBearingWall(e.CurrentPoint, default, 200);
                if (pointInfo != null)
                {
                    // Within 50 of an existing wall's end, snap to that end; otherwise project the
                    // cursor onto the wall.
                    if ((e.CurrentPoint - pointInfo.BaseCurve.PointAtStart).Length < 50)
                    {
                        _endPoint = pointInfo.BaseCurve.PointAtStart.Round(0);
                    }


                    else if ((e.CurrentPoint - pointInfo.BaseCurve.PointAtEnd).Length < 50)
                    {
                        _endPoint = pointInfo.BaseCurve.PointAtEnd.Round(0);
                    }
                    else
                    {
                        pointInfo.BaseCurve.ClosestPoint(e.CurrentPoint, out var t);
                        _endPoint = pointInfo.BaseCurve.PointAt(t).Round(0);
                        WallLengthTip(_startPoint, _endPoint, false);
                    }
                }
                else
                {
                    // With no wall nearby, the end point comes from the length tip helper and is
                    // rounded to whole units.
                    var point = WallLengthTip(_startPoint, e.CurrentPoint, true);
                    _endPoint = point.Round(0);
                }
               

                
            }
            else
            {
                var pointInfo =
                    SketchPlugin.FindNoBearingWall(e.CurrentPoint, default, 200);
                if (pointInfo != null)
                {
                    if ((e.CurrentPoint - pointInfo.BaseCurve.PointAtStart).Length < 50)
                    {
                        _startPoint = pointInfo.BaseCurve.PointAtStart.Round(0);
                        // Return early so the projection below does not override the endpoint
                        // snap.
                        return;
                    }

                    if ((e.CurrentPoint - pointInfo.BaseCurve.PointAtEnd).Length < 50)
                    {
                        _startPoint = pointInfo.BaseCurve.PointAtEnd.Round(0);
                        return;
                    }

                    var point = pointInfo.DynamicLocate(e, 0);
                    pointInfo.BaseCurve.ClosestPoint(point, out var t);
                    _startPoint = pointInfo.BaseCurve.PointAt(t).Round(0);
                }
                else
                {
                    _startPoint = e.CurrentPoint.Round(0);
                }
            }
        }

        public override void StartPointGripHandler(Point3d original, Point3d point)
        {
            _isStartSet = true;
            _isGrip = true;
            var input = Input as WallBaseInputDto;
            if (input.BaseCurve != null)
            {
                // Passes this wall's own Id when searching, unlike the end grip, which passes 0.
                var pointInfo = SketchPlugin.FindNoBearingWall(point, Input.Id, 200);
                if (pointInfo != null)
                {
                    if ((point - pointInfo.BaseCurve.PointAtStart).Length < pointFindTolerance)
                    {
                        _startPoint = pointInfo.BaseCurve.PointAtStart;
                    }
                    else if ((point - pointInfo.BaseCurve.PointAtEnd).Length < pointFindTolerance)
                    {
                        _startPoint = pointInfo.BaseCurve.PointAtEnd;
                    }
                    else
                    {
                        _startPoint = point;
                    }
                }
                else
                {
                    _startPoint = point;
                }


                // Only the start moves, so the end is taken back from the stored curve before the
                // rebuild.
                _endPoint = input.BaseCurve.PointAtEnd;
                Clear();
                Build();
            }
        }

        public override void EndPointGripHandler(Point3d original, Point3d point)
        {
            var input = Input as WallBaseInputDto;
            if (input.BaseCurve != null)
            {
                _isStartSet = true;
                _isGrip = true;

                var pointInfo = SketchPlugin.FindNoBearingWall(point, 0, 200);

                if (pointInfo !=null )
                {
                    if ((point - pointInfo.BaseCurve.PointAtStart).Length < pointFindTolerance)
                    {
                        _endPoint = pointInfo.BaseCurve.PointAtStart;
                    }
                    else if ((point - pointInfo.BaseCurve.PointAtEnd).Length < pointFindTolerance)
                    {
                        _endPoint = pointInfo.BaseCurve.PointAtEnd;
                    }
                    else
                    {
                        _endPoint = point;
                    }
                }
                else
                {
                    _endPoint = point;
                }

                // Only the end moves, so the start is taken back from the stored curve before the
                // rebuild.
                _startPoint = input.BaseCurve.PointAtStart;
                Clear();
                Build();
            }
        }
    }
}

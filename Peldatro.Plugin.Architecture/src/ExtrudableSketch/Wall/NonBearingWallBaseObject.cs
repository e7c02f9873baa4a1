/*
 * Lets the user draw and grip-edit a non-bearing wall, snapping its two points onto other
 * non-bearing walls nearby. While drawing, each mouse move sets _startPoint until _isStartSet is
 * true, and _endPoint after that. Both snap to the nearest wall's end when within 50 units,
 * otherwise to the closest point on that wall's base curve, otherwise they follow the cursor, and
 * each result is rounded with Round(0). The grip handlers move one end of the stored BaseCurve and
 * keep the other end. They snap to another wall's ends within pointFindTolerance and then rebuild
 * the wall with Clear and Build.
 */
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
        /// Snap distance for grip edits, much tighter than the 50-unit distance used while drawing;
        /// points snapped here are not rounded.
        /// </summary>
        private int pointFindTolerance = 10;

      

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);

            

            if (_isStartSet)
            {
                var nearWall = SketchPlugin.FindNoBearingWall(e.CurrentPoint, default, 200);
                if (nearWall != null)
                {
                    // The end checks come before the projection, so a cursor 30 units from the
                    // wall's start lands exactly on that start rather than on the curve point
                    // nearest the cursor.
                    if ((e.CurrentPoint - nearWall.BaseCurve.PointAtStart).Length < 50)
                    {
                        _endPoint = nearWall.BaseCurve.PointAtStart.Round(0);
                    }


                    else if ((e.CurrentPoint - nearWall.BaseCurve.PointAtEnd).Length < 50)
                    {
                        _endPoint = nearWall.BaseCurve.PointAtEnd.Round(0);
                    }
                    else
                    {
                        nearWall.BaseCurve.ClosestPoint(e.CurrentPoint, out var t);
                        _endPoint = nearWall.BaseCurve.PointAt(t).Round(0);
                        // In this branch the point returned by WallLengthTip is ignored and the
                        // projected point stays as the end.
                        WallLengthTip(_startPoint, _endPoint, false);
                    }
                }
                else
                {
                    // With no wall nearby, the point WallLengthTip returns, not the raw cursor,
                    // becomes the rounded end point.
                    var point = WallLengthTip(_startPoint, e.CurrentPoint, true);
                    _endPoint = point.Round(0);
                }
               

                
            }
            else
            {
                var nearWall =
                    SketchPlugin.FindNoBearingWall(e.CurrentPoint, default, 200);
                if (nearWall != null)
                {
                    if ((e.CurrentPoint - nearWall.BaseCurve.PointAtStart).Length < 50)
                    {
                        _startPoint = nearWall.BaseCurve.PointAtStart.Round(0);
                        // Returning early skips the curve projection below, so the start stays
                        // exactly on the wall's end.
                        return;
                    }

                    if ((e.CurrentPoint - nearWall.BaseCurve.PointAtEnd).Length < 50)
                    {
                        _startPoint = nearWall.BaseCurve.PointAtEnd.Round(0);
                        return;
                    }

                    // For the start, the position is first passed through the found wall's
                    // DynamicLocate and then projected onto its base curve; the end branch
                    // projects the raw cursor instead.
                    var point = nearWall.DynamicLocate(e, 0);
                    nearWall.BaseCurve.ClosestPoint(point, out var t);
                    _startPoint = nearWall.BaseCurve.PointAt(t).Round(0);
                }
                else
                {
                    _startPoint = e.CurrentPoint.Round(0);
                }
            }
        }

        /// <summary>
        /// Moves only the start of an existing wall. Both flags are set before the BaseCurve check,
        /// so they change even when there is no stored curve and nothing is rebuilt.
        /// </summary>
        public override void StartPointGripHandler(Point3d original, Point3d point)
        {
            _isStartSet = true;
            _isGrip = true;
            var input = Input as WallBaseInputDto;
            if (input.BaseCurve != null)
            {
                var nearWall = SketchPlugin.FindNoBearingWall(point, Input.Id, 200);
                if (nearWall != null)
                {
                    // Example: a grip dropped 6 units from another wall's start is within 10, so
                    // the start becomes that exact point; dropped 12 units away, it stays where it
                    // was dropped.
                    if ((point - nearWall.BaseCurve.PointAtStart).Length < pointFindTolerance)
                    {
                        _startPoint = nearWall.BaseCurve.PointAtStart;
                    }
                    else if ((point - nearWall.BaseCurve.PointAtEnd).Length < pointFindTolerance)
                    {
                        _startPoint = nearWall.BaseCurve.PointAtEnd;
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


                // The end is read back from the stored curve, so this edit leaves the opposite end
                // where it was before Build regenerates the wall.
                _endPoint = input.BaseCurve.PointAtEnd;
                Clear();
                Build();
            }
        }

        /// <summary>
        /// Mirror of StartPointGripHandler: snaps and moves the end, and restores the start from
        /// the stored curve. Here the flags are set only when a BaseCurve exists.
        /// </summary>
        public override void EndPointGripHandler(Point3d original, Point3d point)
        {
            var input = Input as WallBaseInputDto;
            if (input.BaseCurve != null)
            {
                _isStartSet = true;
                _isGrip = true;

                var nearWall = SketchPlugin.FindNoBearingWall(point, 0, 200);

                if (nearWall !=null )
                {
                    if ((point - nearWall.BaseCurve.PointAtStart).Length < pointFindTolerance)
                    {
                        _endPoint = nearWall.BaseCurve.PointAtStart;
                    }
                    else if ((point - nearWall.BaseCurve.PointAtEnd).Length < pointFindTolerance)
                    {
                        _endPoint = nearWall.BaseCurve.PointAtEnd;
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

                _startPoint = input.BaseCurve.PointAtStart;
                Clear();
                Build();
            }
        }
    }
}

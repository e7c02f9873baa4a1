/*
 * Builds the dimension lines shown beside a wall opening and lets the user type a length to slide
 * the opening along its wall. AddAnnotationLines finds the wall near the opening's origin and
 * offsets that wall's border outline. It then splits the outline around the opening into separate
 * lines. GetNextAnnotationEditIndex steps through those lines, and OnFinishInput turns a typed
 * length for the current line into a shift of the opening's plane along its X axis. The two
 * methods share _currentAnnotationIndex, where -1 means no line is selected.
 */
using System;
using System.Linq;
using Peldatro.Geometry;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Plugin.Sketch.Controller;
using Peldatro.Plugin.Sketch.Extensions;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

namespace Peldatro.Plugin.Architecture.Controller
{
    public class WallOpeningController : ControllerBase
    {
        /// <summary>
        /// Starts at -1 (nothing selected) and returns to -1 after the last line has been passed.
        /// </summary>
        public int _currentAnnotationIndex = -1;

        public WallOpeningController(SketchBaseInputDto input) : base(input)
        {
        }

        public override void SetCurrentAnnotationEditIndex(int idx)
        {
            _currentAnnotationIndex = idx;
        }
        
        /// <summary>
        /// With three lines the sequence is 0, then 2. After that the index becomes 3, so the
        /// method returns false with idx 0 and resets the index to -1. Index 1 is always skipped.
        /// </summary>
        public override bool GetNextAnnotationEditIndex(out int idx)
        {
            _currentAnnotationIndex++;
            if (_currentAnnotationIndex == 1)    // 不可编辑的索引
            {
                _currentAnnotationIndex += 1;
            }
            
            if (_currentAnnotationIndex >= AnnotateLines.Count)
            {
                idx = 0;
                _currentAnnotationIndex = -1;
                return false;
            }

            idx = _currentAnnotationIndex;
            return true;
        }

        public override void AddAnnotationLines()
        {
            if (AnnotatedSketch is WallOpeningBaseInputDTO opening)
            {
                var pt = opening.Plane.Origin;
                // A null wall leaves AnnotateLines untouched.
                var wall = SketchPlugin.FindWall(pt, 200);
                if (wall != null)
                {
                    var dir = wall.BaseCurve.PointAtEnd - wall.BaseCurve.PointAtStart;

                    // Lines are built only when the wall runs parallel or antiparallel to the
                    // opening's X axis, within the 1-radian angle tolerance passed here.
                    var isParallel = dir.IsParallelTo(opening.Plane.XAxis, 1);
                    if (isParallel == 1 || isParallel == -1)
                    {
                        var outlineW = wall.PlaneAtBorder(pt, out var outline);
                        var tmpOutline = outline.DuplicateCurve();
                        // The outline copy is shifted 300 along the border plane's Y axis, so the
                        // dimension lines sit offset from the wall outline.
                        tmpOutline.Translate(outlineW.YAxis * 300);

                        if (tmpOutline.ClosestPoint(outlineW.Origin, out var tParam))
                        {
                            var intersectPt = tmpOutline.PointAt(tParam);
                            Curve[] splitCurves;
                            // If the projected origin lies within 1 of either end of the outline,
                            // the whole offset outline becomes one line.
                            if (intersectPt.EpsilonEquals(tmpOutline.PointAtStart, 1) ||
                                intersectPt.EpsilonEquals(tmpOutline.PointAtEnd, 1))
                            {
                                splitCurves = new[] { tmpOutline };
                            }
                            else
                            {
                                if (opening.Width > 0)
                                {
                                    // For a width of 900, the two points sit 450 on each side of
                                    // the projected point. Splitting there gives three pieces, and
                                    // piece 1 spans the opening itself.
                                    var p1 = intersectPt.MoveBy(tmpOutline, -opening.Width / 2);
                                    var p2 = intersectPt.MoveBy(tmpOutline, opening.Width / 2);
                                    tmpOutline.ClosestPoint(p1, out var p1T);
                                    tmpOutline.ClosestPoint(p2, out var p2T);
                                    splitCurves = tmpOutline.Split(new[] { p1T, p2T });
                                }
                                else
                                {
                                    // A width of zero or less splits once, at the projected point,
                                    // into two lines.
                                    splitCurves = tmpOutline.Split(tParam);
                                }  
                            }
                            if (splitCurves != null)
                            {
                                foreach (var curve in splitCurves)
                                {
                                    AnnotateLines.Add(new Line(curve.PointAtStart, curve.PointAtEnd));
                                }
                            }
                        }
                    }
                }
            }
        }

        public override void OnFinishInput(int val)
        {
            // Input is ignored when no line is selected or the index is out of range.
            if (_currentAnnotationIndex < 0 || _currentAnnotationIndex >= AnnotateLines.Count) return;

            // Example: a line of length 1200.4 rounds to 1200, so typing 1500 gives length 300,
            // the amount the selected line should grow.
            int length = val - (int)Math.Round((AnnotateLines[_currentAnnotationIndex].Length));
            if (AnnotatedSketch is WallOpeningBaseInputDTO opening)
            {
                if (AnnotateLines.Count == 3)
                {
                    var opPlane = opening.Plane;

                    // The middle line's midpoint minus the selected line's start points along +X
                    // for the line before the opening, so no flip happens there. For the line
                    // after the opening it points along -X. Negating the shift then makes that
                    // line grow: 300 moves the opening -300. With two lines no flip is applied.
                    if (opPlane.XAxis.IsParallelTo(AnnotateLines[1].GetMidPoint() - AnnotateLines[_currentAnnotationIndex].From, 1) == -1)
                    {
                        length = -length;
                    }
                }
                var plane = opening.Plane;
                // Only the plane moves here, along its X axis. The wall geometry is not touched.
                plane.Translate(opening.Plane.XAxis * length);
                opening.Plane = plane;
            }
        }

        public override void CancelAnnotation()
        { }
    }
}

/*
 * Builds a louvre window whose frame, for a straight base curve, is a single closed rectangle
 * centred on that line.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Window;

public class LouversWindow : WallOpeningBaseObject
{
    public override IShapeInput Input { get; set; } = new LouversWindowInputDTO();
    public override string EnglishName => nameof(PeldatroObjectType.LouversWindow);

    protected override void GenerateFrameShapes(WallOpeningBaseInputDTO inputDTO)
    {
        inputDTO.FrameShape.Clear();
        // Only a straight LineCurve base yields a frame; any other base curve leaves FrameShape
        // empty.
        if (inputDTO.BaseCurve is not null)
        {
            if (inputDTO.BaseCurve is LineCurve lineCurve)
            {
                var cloneCurve = lineCurve.DuplicateCurve();
                List<Point3d> points = [];
                // 200 / 8 is integer 25, so the first edge lies 25 off the base line toward minus
                // Y; the next shift of 50 moves it to +25, making a band 50 wide.
                cloneCurve.Translate(-inputDTO.Plane.YAxis * (200 / 8));
                var startPt = new Point3d(cloneCurve.PointAtStart);
                points.Add(cloneCurve.PointAtStart);
                points.Add(cloneCurve.PointAtEnd);
                cloneCurve.Translate(inputDTO.Plane.YAxis * (200 / 4));
                points.Add(cloneCurve.PointAtEnd);
                points.Add(cloneCurve.PointAtStart);
                // Repeating the first point closes the rectangle: start and end at -25, end and
                // start at +25, then back to start.
                points.Add(startPt);
                inputDTO.FrameShape.Add(new PolylineCurve(points));
            }
        }
    }
}

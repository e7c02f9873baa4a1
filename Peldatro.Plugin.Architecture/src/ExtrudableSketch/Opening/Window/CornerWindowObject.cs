/*
 * Places a window that wraps a wall corner, with one leg of FirstWidth along one wall and one of
 * SecondWidth along the other. Build(IShapeInput) runs a fixed order of steps, each reading state
 * the one before left behind: a search around the current point yields the corner and two walls,
 * then come the three-point base curve (which also sets the two leg end points), the plane made
 * from those end points, the thickness, the contour and the frame offsets. UpdateInputs builds a
 * batch and commits it only if no input reports an error. GenerateCoping derives an optional
 * coping from the same base curve.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Opening.Window;

public class CornerWindowObject : WallOpeningBaseObject
{
    public override IShapeInput Input { get; set; } = new CornerWindowInputDTO();
    #region fields
    /// <summary>
    /// Corner and leg end points are set during Build and GetBaseCurvePoints; GetPlane reads the
    /// leg end points, so it is only meaningful after the base curve has been generated.
    /// </summary>
    private Point3d _cornerPoint;
    private Point3d _pointOfWindow1;
    private Point3d _pointOfWindow2;
    private WallOutputDto? _firstWall;
    private WallOutputDto? _secondWall;
    public override string EnglishName => nameof(PeldatroObjectType.CornerWindow);
    #endregion
    #region override methods
    protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
    {
        base.OnCommandRun(doc, mode);
        // Removing the handler before adding it keeps one subscription when the command runs more
        // than once.
        Workspace.Instance.KeyEvent -= PreviewShift_Key;
        Workspace.Instance.KeyEvent += PreviewShift_Key;
    }
    public override void Build()
    {
        Build(Input);
        // On a failed build nothing is previewed, so stale contour or frame geometry is never
        // drawn.
        if (ErrorMsg is not null) return;
        ShowHitText();
        var input = (CornerWindowInputDTO)Input;
        _previewGeometries.Add(input.BaseCurve);
        _previewGeometries.Add(input.Contour);
        _previewGeometries.AddRange(input.FrameShape);
    }

    public override void UpdateInputs(params KeyValuePair<IShapeInput, (string Type, object Message)>[] shapeInputs)
    {
        // Every input is built; the first error found stops the whole batch from being committed.
        string? firstError = null;
        shapeInputs.ForEach(s =>
        {
            Build(s.Key);
            // ??= keeps the first error, so a later input that succeeds and clears ErrorMsg cannot
            // hide an earlier failure.
            firstError ??= ErrorMsg;
            return;
        });
        if (firstError is not null)
        {
            Log.Error(firstError);
            return;
        }
        Workspace.Instance.CommitInputAsync([.. shapeInputs.Select(x => x.Key)]);
    }

    public override void Build(IShapeInput input)
    {
        Input = input;
        if (Input is CornerWindowInputDTO inputDTO)
        {
            ErrorMsg = null;
            // A window that already exists (non-zero Id) gets its search point back from the
            // middle vertex of its base curve, which is the corner, moved to the current floor's
            // elevation.
            if (Input.Id != 0)
            {
                inputDTO.BaseCurve.TryGetPolyline(out var polyline);
                _currentPoint = polyline[1];
                _currentPoint.Z = Workspace.Instance.CurrentTypicalFloor.Elevation;
            }
            Clear();
            // The search uses the longer leg; with FirstWidth 900 and SecondWidth 1200 it uses
            // 1200.
            var sideLength = inputDTO.FirstWidth > inputDTO.SecondWidth ? inputDTO.FirstWidth : inputDTO.SecondWidth;
            // Placement also fails when the two walls differ in total thickness (LeftWidth +
            // RightWidth), because one Thickness is used for the whole window.
            if (FindTwoIntersectingWalls(_currentPoint, 500, sideLength, ref _cornerPoint, ref _firstWall, ref _secondWall) == false || _firstWall.LeftWidth + _firstWall.RightWidth != _secondWall.LeftWidth + _secondWall.RightWidth)
            {
                ErrorMsg = "请注意，需要靠近墙角放置角窗";
                return;
            }
            var firstWallMidPoint = (_firstWall.BaseCurve.PointAtStart + _firstWall.BaseCurve.PointAtEnd) / 2;
            var secondWallMidPoint = (_secondWall.BaseCurve.PointAtStart + _secondWall.BaseCurve.PointAtEnd) / 2;
            var firstWallMidVector = firstWallMidPoint - _cornerPoint;
            var secondWallMidPVector = secondWallMidPoint - _cornerPoint;
            // The cross product of corner-to-midpoint vectors points up (+Z) when the second wall
            // lies counterclockwise from the first; otherwise the walls are swapped, so FirstWidth
            // always goes on the same turning side.
            var isParallel = Vector3d.CrossProduct(firstWallMidVector, secondWallMidPVector).IsParallelTo(Vector3d.ZAxis, 1);
            if (isParallel != 1)
            {
                var temp = _firstWall;
                _firstWall = _secondWall;
                _secondWall = temp;
            }
            // Cleared here because GenerateFrameShapes appends to this list.
            inputDTO.FrameShape.Clear();
            GenerateBaseCurve(inputDTO);
            // Must follow GenerateBaseCurve, which sets the leg end points GetPlane measures from.
            inputDTO.Plane = GetPlane();
            inputDTO.FirstWallId = _firstWall.Id;
            inputDTO.SecondWallId = _secondWall.Id;
            inputDTO.Thickness = _firstWall.LeftWidth + _firstWall.RightWidth;
            // Contour and frame offsets both depend on the plane and thickness set just above.
            GenerateContour(inputDTO);
            GenerateFrameShapes(inputDTO);
            ClearSillLines(inputDTO);
            IsPlacementValid();
        }
    }

    protected override void GenerateBaseCurve(WallOpeningBaseInputDTO inputDTO)
    {
        var cornerWindowInputDTO = (CornerWindowInputDTO)inputDTO;
        inputDTO.BaseCurve = new PolylineCurve(GetBaseCurvePoints(cornerWindowInputDTO));
    }
    protected override void GenerateContour(WallOpeningBaseInputDTO inputDTO)
    {
        if (inputDTO.BaseCurve is PolylineCurve baseCurve)
        {
            // The contour spans half the thickness on each side of the base curve.
            var countour = baseCurve.LineToContour(inputDTO.Plane, inputDTO.Thickness / 2, -inputDTO.Thickness / 2);
            inputDTO.Contour = countour;
        }
    }

    protected override void GenerateFrameShapes(WallOpeningBaseInputDTO inputDTO)
    {
        var cornerWindowInputDTO = (CornerWindowInputDTO)inputDTO;
        // Two sharp-cornered offsets at plus and minus half the frame width, each with a tolerance
        // of 1; with FrameWidth 60 they lie 30 to either side.
        cornerWindowInputDTO.FrameShape.AddRange(cornerWindowInputDTO.BaseCurve.Offset(inputDTO.Plane, cornerWindowInputDTO.FrameWidth / 2, 1, CurveOffsetCornerStyle.Sharp));
        cornerWindowInputDTO.FrameShape.AddRange(cornerWindowInputDTO.BaseCurve.Offset(inputDTO.Plane, -cornerWindowInputDTO.FrameWidth / 2, 1, CurveOffsetCornerStyle.Sharp));
    }

    #region utilities
    public Plane GetPlane()
    {
        //only for corner window
        if (Input is not CornerWindowInputDTO inputDTO)
            return Plane.WorldXY;
        var pointOfWindow = _pointOfWindow1;
        // The X axis follows the longer leg; on equal widths the first leg is used.
        if (inputDTO.FirstWidth < inputDTO.SecondWidth)
            pointOfWindow = _pointOfWindow2;
        var xAxis = pointOfWindow - _cornerPoint;
        xAxis.Unitize();
        var yAxis = new Vector3d(xAxis);
        // Y is X turned 90 degrees counterclockwise about Z.
        yAxis.Rotate(Math.PI / 2, Vector3d.ZAxis);
        var plane = new Plane((_cornerPoint + pointOfWindow) / 2, xAxis, yAxis);
        var origin = (_cornerPoint + pointOfWindow) / 2;
        var floorId = Workspace.Instance.CurrentTypicalFloor.Id;
        var res = SketchPlugin.FindToRoomVector(origin, floorId);
        res.Unitize();
        // If the direction toward the room runs opposite to Y, the plane turns 180 degrees about
        // Z, about its origin, so that Y faces the room.
        if (res.IsParallelTo(plane.YAxis, PeldatroGeometryDoc.AngleTolerance) == -1)
        {
            plane.Rotate(Math.PI, Vector3d.ZAxis);
        }
        return plane;
    }

    protected override void ShowHitText()
    {
        // The hint text uses a world-aligned plane at the window plane's origin, so it reads the
        // same whatever the window's orientation.
        var newPlane = new Plane(((WallOpeningBaseInputDTO)Input).Plane.Origin, Vector3d.XAxis, Vector3d.YAxis);
        _getPointDrawEventArgs.Display.Draw3dText("shift左右翻转", Color.LightGray, newPlane, 100.0, null,false, false,TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
    }
    #endregion

    protected override void GenerateCoping(WallOpeningBaseInputDTO inputDTO)
    {
        var cornerWindowInputDTO = (CornerWindowInputDTO)Input;
        cornerWindowInputDTO.CopingDTO = null;
        // A coping is made only when the sill sits at least 80 above the current point, with the
        // plane's height above that point taken off; with BottomHeight 900 and the plane at the
        // current point's height, 900 passes.
        if (inputDTO.BottomHeight - (cornerWindowInputDTO.Plane.Origin.Z - _currentPoint.Z) >= 80)
        {
            var wallOutputDto = Workspace.Instance.Shapes.OfType<WallOutputDto>().Where(x => x.Id == cornerWindowInputDTO.FirstWallId).FirstOrDefault();
            if (wallOutputDto is not null)
            {
                var copingInputDTO = new CopingInputDTO
                {
                    TypicalFloorId = Workspace.Instance.CurrentTypicalFloor.Id,
                    TypicalFloorName = Workspace.Instance.CurrentTypicalFloor.Name,
                    BuildingId = Workspace.Instance.BuildingId,
                    Type = Abstract.Enum.SectionType.SolidRectangle,
                    SectionTypeStr = Abstract.Enum.SectionType.SolidRectangle.ToName()
                };
                // An existing window reuses its stored coping's input rather than the fresh
                // default.
                if (cornerWindowInputDTO.Id != 0)
                {
                    var coping = Workspace.Instance.Shapes.OfType<CopingOutputDTO>().Where(x => x.Id == cornerWindowInputDTO.CopingId).FirstOrDefault();
                    if (coping is not null)
                    {
                        copingInputDTO = coping.GetShapeInput() as CopingInputDTO;
                    }
                }
                // Coping width is the first wall's full thickness.
                var copingWidth = wallOutputDto.LeftWidth + wallOutputDto.RightWidth;
                var copingHeight = GetCopingHeight();
                var baseCurve = cornerWindowInputDTO.BaseCurve.DuplicateCurve();
                var v = new Vector3d(baseCurve.TangentAtStart);
                v.Unitize();
                // The start tangent is reversed so the start point moves backward, away from the
                // corner, while the end point moves forward along the end tangent; both legs are
                // lengthened by GetCopingExtendWidth.
                v.Reverse();
                var pointStart = new Point3d(baseCurve.PointAtStart);
                pointStart.Transform(Transform.Translation(v * GetCopingExtendWidth()));
                v = new Vector3d(baseCurve.TangentAtEnd);
                v.Unitize();
                var pointEnd = new Point3d(baseCurve.PointAtEnd);
                pointEnd.Transform(Transform.Translation(v * GetCopingExtendWidth()));
                if (!baseCurve.TryGetPolyline(out var polyline))
                {
                    ErrorMsg = "生成压顶失败";
                }
                else
                {
                    // Only the two end points change; the corner vertex is kept.
                    baseCurve = new PolylineCurve([pointStart, polyline[1], pointEnd]);
                }
                baseCurve.Translate(Vector3d.ZAxis * (cornerWindowInputDTO.BottomHeight - (cornerWindowInputDTO.Plane.Origin.Z - _currentPoint.Z)));
                // The coping hangs below the sill: with BottomHeight 900 and coping height 100 its
                // bottom is at 800 and its top at the window's bottom.
                copingInputDTO.BottomHeight = cornerWindowInputDTO.BottomHeight - copingHeight;
                copingInputDTO.DisplayHeight = cornerWindowInputDTO.BottomHeight - copingHeight;
                copingInputDTO.BaseCurve = baseCurve;
                copingInputDTO.RodSection = new SolidRectangleSection { Width = copingWidth, Height = copingHeight };
                cornerWindowInputDTO.CopingDTO = copingInputDTO;
            }

        }
        else
        {
            // With no coping needed, the link to any earlier coping is cleared and CopingDTO stays
            // null.
            cornerWindowInputDTO.CopingId = 0;
        }
    }
    #endregion
    #region private methods
    private List<Point3d> GetBaseCurvePoints(CornerWindowInputDTO inputDTO)
    {
        var cornerPoint = _cornerPoint;
        var firstBaseCurve = _firstWall?.BaseCurve;
        var secodeBaseCurve = _secondWall?.BaseCurve;
        // If either wall is missing, the list is empty and no points are set.
        if (firstBaseCurve == null || secodeBaseCurve == null)
            return [];
        // Each direction runs from the corner to the wall's far end point; exact point equality
        // decides which end is the corner.
        var firstVector = (firstBaseCurve.PointAtStart == cornerPoint ? firstBaseCurve.PointAtEnd : firstBaseCurve.PointAtStart) - cornerPoint;
        Vector3d secondVector;
        if (cornerPoint == secodeBaseCurve.PointAtStart)
            secondVector = secodeBaseCurve.PointAtEnd - cornerPoint;
        else
            secondVector = secodeBaseCurve.PointAtStart - cornerPoint;
        firstVector.Unitize();
        secondVector.Unitize();
        _pointOfWindow1 = cornerPoint;
        _pointOfWindow1.Transform(Transform.Translation(firstVector * inputDTO.FirstWidth));
        _pointOfWindow2 = cornerPoint;
        _pointOfWindow2.Transform(Transform.Translation(secondVector * inputDTO.SecondWidth));
        // Point order is leg end, corner, leg end, so index 1 of the polyline is the corner, as
        // Build expects when reloading.
        var ptsOfBaseCurve = new List<Point3d>()
        {
                _pointOfWindow1,
                cornerPoint,
                _pointOfWindow2
        };
        return ptsOfBaseCurve;
    }
    #endregion
}

/*
 * Draws a gas stove in plan as a list of curves, with one or two burners chosen by StyleType, and
 * stores the list in the input DTO's Body. Build clears the shape and draws the outline, burners
 * and small circles around the world origin. It then adds the grip helper line, records the length
 * as _width and, for shapes with a nonzero Id, moves Body onto the DTO plane. The untransformed
 * outline is kept in _contour so that OnGetPoint can test it against the strip cabinets on the
 * current typical floor before passing placement on to the base handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using Peldatro.Plugin.Graphics;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Output;
using Serilog;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Furniture;
public class GasStove : FurnitureBaseObject
{
    public override IShapeInput Input { get; set; } = new GasStoveInputDto();
    public override string EnglishName => System.Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.GasStove);
    /// <summary>
    /// Outline in world XY coordinates. Build only transforms the duplicate stored in Body, so
    /// OnGetPoint has to map this copy with the Input plane itself.
    /// </summary>
    private Curve _contour { get; set; }
    public override void Build()
    {
        Clear();
        var dto = Input as GasStoveInputDto;

        // Only an exact match with the double-burner style string draws two burners. Any other
        // value, including a differently spelled one, falls through to the single layout.
        if (dto.StyleType.Equals("双灶头"))
        {
            DoubleGasStove(dto);
        }
        else
        {
            SingleGasStove(dto);
        }
        AddGripHelperLine();
        _width = dto.Length;
        // Only shapes with a nonzero Id are mapped from world XY onto dto.Plane. With Id 0 the
        // Body curves stay around the world origin.
        if (dto.Id != 0)
        {
            foreach (var curve in dto.Body)
            {
                curve.Transform(Transform.PlaneToPlane(Plane.WorldXY, dto.Plane));
            }
        }
    }
    public override void Build(IShapeInput input)
    {
        Input = input;
        Build();
    }

    private void SingleGasStove(GasStoveInputDto dto)
    {
        var plane = Plane.WorldXY;
        var lines = new List<Curve> ();
        var origin = new Point3d(plane.Origin);
        // Example: Length 600, Width 500 and Spacing 50 put the outline's corner at (-300, 50), so
        // the outline runs to (300, 550).
        origin.Transform(Transform.Translation(plane.YAxis * dto.Spacing + plane.XAxis * -dto.Length / 2));
        _contour = new Rectangle3d(new Plane(origin, plane.XAxis, plane.YAxis), dto.Length, dto.Width).ToPolyline().ToPolylineCurve();
        // A duplicate goes into Body so that the later plane transform of Body leaves _contour
        // untouched in world XY.
        lines.Add(_contour.DuplicateCurve());
        var curOrigin = new Point3d(plane.Origin);
        // The burner centre sits 180 past Spacing. With the 240-tall frame from DrawOneStove, the
        // frame's near edge lands at Spacing+60, inside the outline.
        curOrigin.Transform(Transform.Translation(plane.YAxis * (dto.Spacing + 60 + 120)));
        lines.AddRange(DrawOneStove(new Plane(curOrigin, plane.XAxis, plane.YAxis)));

        var sinkOriging = new Point3d(plane.Origin);
        sinkOriging.Transform(Transform.Translation(plane.YAxis*(dto.Spacing+60+240+70)));
        // This radius-15 circle sits at Spacing+370, which is 70 beyond the burner frame's far
        // edge at Spacing+300.
        lines.Add(new ArcCurve(new Circle(new Plane(sinkOriging,plane.XAxis,plane.YAxis),15)));

        dto.Body = lines;
    }

    private void DoubleGasStove(GasStoveInputDto dto)
    {
        var plane = Plane.WorldXY;
        var lines = new List<Curve>();
        var origin = new Point3d(plane.Origin);
        origin.Transform(Transform.Translation(plane.YAxis * dto.Spacing + plane.XAxis * -dto.Length / 2));
        _contour = new Rectangle3d(new Plane(origin, plane.XAxis, plane.YAxis), dto.Length, dto.Width).ToPolyline().ToPolylineCurve();
        lines.Add(_contour.DuplicateCurve());
        var leftOrigin = new Point3d(plane.Origin);
        leftOrigin.Transform(Transform.Translation(plane.YAxis * (dto.Spacing + 60 + 120)));
        // Burners at x = -185 and x = +185 with 160-wide frames span -265..-105 and 105..265,
        // leaving a 210 gap between them.
        leftOrigin.Transform(Transform.Translation(plane.XAxis * -185));
        lines.AddRange(DrawOneStove(new Plane(leftOrigin, plane.XAxis, plane.YAxis)));

        var rightOrigin = new Point3d(plane.Origin);
        rightOrigin.Transform(Transform.Translation(plane.YAxis * (dto.Spacing + 60 + 120)));
        rightOrigin.Transform(Transform.Translation(plane.XAxis * 185));
        lines.AddRange(DrawOneStove(new Plane(rightOrigin, plane.XAxis, plane.YAxis)));

        var sinkOrigin = new Point3d(plane.Origin);
        // The centre lies at Spacing+440, 140 beyond the frames' far edge. The two copies below
        // are then shifted to x = -40 and x = +40.
        sinkOrigin.Transform(Transform.Translation(plane.YAxis * (dto.Spacing + 60 + 120 + 260)));
        var sinkCircle =new Circle(new Plane(sinkOrigin, plane.XAxis, plane.YAxis),15);
        var leftSinkCircle = sinkCircle.DeepClone();
        var rightSinkCircle = sinkCircle.DeepClone();
        leftSinkCircle.Transform(Transform.Translation(plane.XAxis*-40));
        rightSinkCircle.Transform(Transform.Translation(plane.XAxis*40));
        lines.Add(new ArcCurve(leftSinkCircle));
        lines.Add(new ArcCurve(rightSinkCircle));
        dto.Body = lines;
    }
    
    /// <summary>
    /// Draws one burner centred on the plane: rings of radius 40 and 50, a 160 by 240 frame, and
    /// four ticks on the +Y, -Y, +X and -X sides. Each tick starts 35 from the centre, inside the
    /// inner ring, and ends on the frame edge.
    /// </summary>
    private List<Curve> DrawOneStove(Plane plane)
    {
        var out1 = new Circle(plane,40);
        var out2 = new Circle(plane, 50);
        var rect = new Rectangle3d(plane, new Interval(-80, 80), new Interval(-120, 120));
        var startPl = new Point3d(plane.Origin);
        startPl.Transform(Transform.Translation(plane.YAxis * 35));
        var endPl = new Point3d(plane.Origin);
        endPl.Transform(Transform.Translation(plane.YAxis * 120));
        var curvepl1 = new LineCurve(startPl, endPl);
        var curvepl2 = new LineCurve(startPl, endPl);
        // Shifting the 35..120 segment by -155 gives -120..-35, its mirror on the -Y side.
        curvepl2.Translate(plane.YAxis * -155);

        var startXax = new Point3d(plane.Origin);
        startXax.Transform(Transform.Translation(plane.XAxis * 35));
        var endXax = new Point3d(plane.Origin);
        endXax.Transform(Transform.Translation(plane.XAxis * 80));
        var curve1 = new LineCurve(startXax, endXax);
        var curve2 = new LineCurve(startXax, endXax);
        // Shifting the 35..80 segment by -115 gives -80..-35, its mirror on the -X side.
        curve2.Translate(plane.XAxis*-115);

        return new List<Curve>()
        {
            new ArcCurve(out1),
            new ArcCurve(out2),
            rect.ToPolyline().ToPolylineCurve(),
            curvepl1,
            curvepl2,
            curve2,
            curve1
        };
    }

    /// <summary>
    /// Hands placement to the base handler only when the stove outline's box lies inside the first
    /// curve of some strip cabinet on the current typical floor.
    /// </summary>
    protected override void OnGetPoint(Point3d point, out bool isSuccess)
    {
        var curFloorId = Workspace.Instance.CurrentTypicalFloor.Id;
        // 找到当前标准层里所有的条柜，获取它的本体contour
        var bodyList = Workspace.Instance.Shapes
            .OfType<StripCabinetOutputDto>()
            .Where(x=>x.TypicalFloorId==curFloorId)
            .Select(x => x.Body).ToList();
        // 将插入进来的燃气灶转换到boundingBox定义的坐标系下
        var plane = new Plane((Input as GasStoveInputDto).Plane);
        var transform = Transform.PlaneToPlane(Plane.WorldXY, plane);
        // The box is measured in world XY and then transformed. Transforming a BoundingBox yields
        // the axis-aligned box around the moved corners, so a rotated plane gives an enclosing
        // box.
        var box = _contour.GetBoundingBox(Plane.WorldXY);
        box.Transform(transform);
        // Only the box's Min and Max corners are tested, with tolerance 1. The first cabinet that
        // contains both returns the base result at once.
        foreach (var contour in from body in bodyList where body[0].Contains(box.Min, Plane.WorldXY, 1) == PointContainment.Inside
                 where body[0].Contains(box.Max, Plane.WorldXY, 1) == PointContainment.Inside
                 select body[0])
        {
            base.OnGetPoint(point, out var result);
            isSuccess = result;
            return;
        }
        isSuccess = true;
        Log.Information("燃气灶请放置在条柜上");
    }
}

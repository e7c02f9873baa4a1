/*
 * Horizontal camera placed with two picks. The first pick fixes one corner, mouse moves track the
 * opposite corner, and the second pick ends picking and posts the camera. Build turns the corners
 * into a world XY rectangle with sides snapped to 50 and records its size and boundary on the
 * input. It then lets the overload recentre the rectangle and add direction signs. Last, it queues
 * the diagonals, outline and signs for preview and draws length tips along two sides.
 */
using System;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.UI;
using Newtonsoft.Json;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Rectangle3d = Rhino.Geometry.Rectangle3d;
using Serilog;

namespace Peldatro.Plugin.Graphics.DrawingCamera;

/// <summary>
///     横向相机
/// </summary>
public class HorizontalCameraObject : CameraObjectBase
{
    /// <summary>
    /// The origin (default) means not yet picked, so a pick exactly at the origin counts as none.
    /// </summary>
    private Point3d _startPoint;
    private Point3d _endPoint;


    /// <summary>
    ///     构建几何
    /// </summary>
    public override void Build()
    {
        if (_endPoint == default) return;

        var dis = _endPoint - _startPoint;
        // Offsets snap to 50 with halves rounding to even: (1234, -76) becomes (1250, -100), and
        // 125 becomes 100.
        _endPoint.X = Math.Round(dis.X / 50) * 50 + _startPoint.X;
        _endPoint.Y = Math.Round(dis.Y / 50) * 50 + _startPoint.Y;
        var retangle = new Rectangle3d(Plane.WorldXY, _startPoint, _endPoint);


        var inputDto = (HorizontalCameraInputDTO)Input;
        inputDto.Width = (int)retangle.Width;
        inputDto.Height = (int)retangle.Height;
        inputDto.Boundary = retangle;
        Build(inputDto);
        var p1 = inputDto.Boundary.Corner(0);
        var p2 = inputDto.Boundary.Corner(1);
        var p3 = inputDto.Boundary.Corner(2);
        var p4 = inputDto.Boundary.Corner(3);
        // p1–p3 and p2–p4 are the rectangle's diagonals.
        var l1 = new LineCurve(p1, p3);
        var l2 = new LineCurve(p2, p4);
        _previewGeometries.Add(l1);
        _previewGeometries.Add(l2);
        _previewGeometries.Add(inputDto.Boundary.ToPolyline().ToPolylineCurve());
        _previewGeometries.Add(inputDto.UpwardSign);
        _previewGeometries.Add(inputDto.ForwardSign);

        // The return values are discarded; these calls only draw length tips on two sides.
        WallLengthTip(p4, p3);
        WallLengthTip(p1, p4);
    }

    /// <summary>
    ///     更新预览几何（style）
    /// </summary>
    public override void Build(IShapeInput shapeInput) => Build(shapeInput, null, null);

    /// <summary>
    /// For an Angle change, the frame turns by the difference from historyValue in degrees: Angle
    /// 30 over 0 gives π/6 about its normal. historyValue must then be a boxed double, and the
    /// input must be a HorizontalCameraInputDTO.
    /// </summary>
    public void Build(IShapeInput shapeInput, string propertyName = null, object historyValue = null)
    {
        var inputDto = shapeInput as HorizontalCameraInputDTO;

        var plane = new Plane(inputDto.Boundary.Center, inputDto.Boundary.Plane.XAxis,
            inputDto.Boundary.Plane.YAxis);
        if (propertyName == "Angle")
            plane.Rotate(Math.PI * (inputDto.Angle - (double)historyValue) / 180, plane.ZAxis);
        inputDto.Boundary = new Rectangle3d(plane, new Interval(-inputDto.Width / 2, inputDto.Width / 2),
            new Interval(-inputDto.Height / 2, inputDto.Height / 2));
        // The upward sign follows the frame's Y axis, and the forward sign follows its negative
        // normal.
        inputDto.UpwardSign = new LineCurve(plane.Origin,
            plane.Origin + plane.YAxis * inputDto.DirectionSignLength);
        inputDto.ForwardSign = new LineCurve(plane.Origin,
            plane.Origin - plane.ZAxis * inputDto.DirectionSignLength);
    }

    /// <summary>
    /// The command instance is kept between runs, so each run starts from no picks.
    /// </summary>
    protected override void OnCommandRun(Rhino.RhinoDoc doc, RunMode mode)
    {
        _startPoint = _endPoint = default;
    }

    protected override void OnGetPoint(Point3d point, out bool isSuccess)
    {
        base.OnGetPoint(point, out isSuccess);
        if (!isSuccess) return;
        // The first successful pick sets the start; the next sets the end, stops picking and
        // posts.
        if (_startPoint == default)
        {
            _startPoint = point;
        }
        else
        {
            _endPoint = point;
            _stopGetPoint = true;
            // The post is not awaited, so the pick handler returns before it ends.
            PostCameraAsync("/documentation/sheetset/horizontalcamera/add");
        }
    }

    protected override void OnMouseMove(Point3d point)
    {
        base.OnMouseMove(point);
        if (_startPoint == default) return; //未设置矩形起点
        _endPoint = point;
    }

    protected override void OnBeforeGetPoint(BaseGetPoint baseGetPoint)
    {
        base.OnBeforeGetPoint(baseGetPoint);
        if (_startPoint == default)
        {
            baseGetPoint.SetCommandPrompt("请设置相机平面的起点");
        }
        else
        {
            baseGetPoint.SetCommandPrompt("请设置相机平面的终点");
        }
    }

    public override IShapeInput Input { get; set; } = new HorizontalCameraInputDTO();
}

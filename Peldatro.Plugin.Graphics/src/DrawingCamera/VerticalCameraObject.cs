/*
 * Elevation camera placed with three picks: the start and end of a base line, then a view point on
 * the side the camera should face. Mouse moves update the end or view point by stage, prompts
 * follow the stage, and the third pick stops picking and posts. Build spans a vertical rectangle
 * over the base line using DownwardHeight, UpwardHeight and SetHeight's extra height. The overload
 * derives the direction signs and may flip the frame toward the view point.
 */
using System;
using System.Drawing;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.UI;
using Newtonsoft.Json;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Rectangle3d = Rhino.Geometry.Rectangle3d;
using Serilog;

namespace Peldatro.Plugin.Graphics.DrawingCamera;

/// <summary>
///     竖直相机对象
/// </summary>
public class VerticalCameraObject : CameraObjectBase
{
    private Point3d _startPoint;
    private Point3d _endPoint;


    /// <summary>
    /// Third pick; its side of the base line sets the forward direction.
    /// </summary>
    private Point3d _viewPoint;
    /// <summary>
    /// Added above UpwardHeight at the end corner; it is zero until SetHeight is called and is used
    /// by the next Build.
    /// </summary>
    private int _height;

    /// <summary>
    /// Mouse moves set _endPoint before the second pick, so _endPoint alone cannot mark that stage.
    /// </summary>
    private bool _isSetEndPoint;

    private Plane GetRectanglePlane()
    {
        var direction = _endPoint - _startPoint;
        direction.Unitize();
        return new Plane(_startPoint, direction, Vector3d.ZAxis);
    }

    /// <summary>
    ///     构建几何
    /// </summary>
    public override void Build()
    {
        if (_endPoint == default) return;
        var inputDto = (VerticalCameraInputDTO)Input;
        // Heights are offsets along world Z: DownwardHeight 0, UpwardHeight 3000 and _height 1000
        // give a 4000-tall rectangle as wide as the base line.
        var retangle = new Rectangle3d(GetRectanglePlane(),
            _startPoint + Vector3d.ZAxis * inputDto.DownwardHeight,
            _endPoint + Vector3d.ZAxis * (inputDto.UpwardHeight + _height));
        inputDto.Boundary = retangle;
        inputDto.Width = (int)inputDto.Boundary.Width;
        inputDto.Height = (int)inputDto.Boundary.Height;

        Build(inputDto);
        var p1 = inputDto.Boundary.Corner(0);
        var p2 = inputDto.Boundary.Corner(1);
        var p3 = inputDto.Boundary.Corner(2);
        var p4 = inputDto.Boundary.Corner(3);
        var l1 = new LineCurve(p1, p3);
        var l2 = new LineCurve(p2, p4);
        _previewGeometries.Add(l1);
        _previewGeometries.Add(l2);
        _previewGeometries.Add(inputDto.Boundary.ToPolyline().ToPolylineCurve());
        _previewGeometries.Add(inputDto.UpwardSign);
        // ForwardSign can be null before any view point is seen, so it is previewed only when set.
        if (inputDto.ForwardSign != null) _previewGeometries.Add(inputDto.ForwardSign);
        // Draws the length tip along the top side, from p3 to p4.
        WallLengthTip(p3, p4);
    }

    /// <summary>
    ///     更新预览几何（style）
    /// </summary>
    public override void Build(IShapeInput shapeInput) => Build(shapeInput, null, null);

    public void Build(IShapeInput shapeInput, string propertyName = null, object historyValue = null)
    {
        var inputDto = shapeInput as VerticalCameraInputDTO;

        var plane = new Plane(inputDto.Boundary.Center, inputDto.Boundary.Plane.XAxis,
            inputDto.Boundary.Plane.YAxis);

        // An Angle change turns the frame about world Z by the difference from historyValue in
        // degrees.
        if (propertyName == "Angle")
            plane.Rotate(Math.PI * (inputDto.Angle - (double)historyValue) / 180,
                Vector3d.ZAxis);


        inputDto.UpwardSign = new LineCurve(plane.Origin,
            plane.Origin + plane.YAxis * inputDto.DirectionSignLength);

        // The forward direction is the perpendicular from the infinite base line to the view
        // point. A base from (0,0) to (1000,0) and a view point at (300,500) give a foot at
        // (300,0) and direction +Y.
        if (_viewPoint != default)
        {
            var line = new Line(_startPoint, _endPoint);
            var p = line.ClosestPoint(_viewPoint, false);
            var v = _viewPoint - p;
            v.Unitize();
            inputDto.ForwardSign = new LineCurve(plane.Origin,
                plane.Origin + v * inputDto.DirectionSignLength);
        }

        if (inputDto.ForwardSign != null)
        {
            var dir = inputDto.ForwardSign.TangentAtStart;
            dir.Unitize();
            if (propertyName == "Angle")
                dir.Rotate(Math.PI * (inputDto.Angle - (double)historyValue) / 180,
                    Vector3d.ZAxis);

            inputDto.ForwardSign = new LineCurve(plane.Origin,
                plane.Origin + dir * inputDto.DirectionSignLength);
            // A forward sign pointing the same way as the frame normal flips the frame half a turn
            // about Y, so the boundary's normal ends up opposite the forward sign.
            if (inputDto.ForwardSign.TangentAtStart.IsParallelTo(plane.ZAxis) == 1) plane.Rotate(Math.PI, plane.YAxis);

            // The boundary is rebuilt only here, so it stays as it is while ForwardSign is null.
            inputDto.Boundary = new Rectangle3d(plane, new Interval(-inputDto.Width / 2, inputDto.Width / 2),
                new Interval(-inputDto.Height / 2, inputDto.Height / 2));
        }
    }

    /// <summary>
    /// The command instance is kept between runs, so each run starts from no picks.
    /// </summary>
    protected override void OnCommandRun(Rhino.RhinoDoc doc, RunMode mode)
    {
        _startPoint = _endPoint = _viewPoint = default;
        _isSetEndPoint = false;
    }

    /// <summary>
    /// Picks go start, then end (which raises the flag), then view point, which stops picking and
    /// posts.
    /// </summary>
    protected override void OnGetPoint(Point3d point, out bool isSuccess)
    {
        base.OnGetPoint(point, out isSuccess);
        if (!isSuccess) return;
        if (_startPoint == default)
        {
            _startPoint = point;
        }
        else if (!_isSetEndPoint)
        {
            _endPoint = point;
            _isSetEndPoint = true;
        }
        else
        {
            _viewPoint = point;
            _stopGetPoint = true;
            PostCameraAsync("/documentation/sheetset/verticalcamera/add");
        }
    }

    protected override void OnMouseMove(Point3d point)
    {
        base.OnMouseMove(point);
        if (_startPoint == default) return;

        if (!_isSetEndPoint)
            _endPoint = point;
        else
            _viewPoint = point;
    }

    public void SetHeight(int height)
    {
        _height = height;
    }

    protected override void OnBeforeGetPoint(BaseGetPoint baseGetPoint)
    {
        base.OnBeforeGetPoint(baseGetPoint);
        if (_startPoint == default)
        {
            baseGetPoint.SetCommandPrompt("请设置立面相机的起点");
        }
        else if (_endPoint == default)
        {
            // A base point and a rubber-band line from the start guide the end pick.
            baseGetPoint.SetCommandPrompt("请设置立面相机的终点");
            baseGetPoint.SetBasePoint(_startPoint, false);
            baseGetPoint.DrawLineFromPoint(_startPoint, false);
        }
        else
        {
            baseGetPoint.SetCommandPrompt("请设置相机看的方向");
        }
    }

    public override IShapeInput Input { get; set; } = new VerticalCameraInputDTO();
}

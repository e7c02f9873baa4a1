/*
 * Shared base for camera placement objects built on the render object base. It lets callers attach
 * a drawing id to the camera input, start the pick command interactively, and post the finished
 * input to a server route. During previews, WallLengthTip snaps a horizontal span to steps of 50
 * and draws its length as text with two arrows beside it.
 */
using System;
using System.Drawing;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Plugin.UI;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace Peldatro.Plugin.Graphics.DrawingCamera;

/// <summary>
///     相机基类
/// </summary>
public abstract class CameraObjectBase : RenderObjectBase
{
    protected override bool _needGetPoint => true;

    /// <summary>
    /// The cast throws unless Input is a DrawingCameraInputDTO.
    /// </summary>
    public void SetDrawingId(long drawingId)
    {
        ((DrawingCameraInputDTO)Input).DrawingId = drawingId;
    }

    /// <summary>
    /// Posts the camera to the route and raises the drawing change once the server has stored it;
    /// a failed post is logged.
    /// </summary>
    protected async void PostCameraAsync(string route)
    {
        // Because the method is async void, callers continue at once and cannot observe the
        // outcome; errors stop at this catch.
        try
        {
            await PeldatroClientCommunication.HttpPostAsync(route, Input, null);
            Events.DrawingChange();
        }
        catch (Exception e)
        {
            Log.Information(e.ToString());
        }
    }

    public void ExcuteCommand(RhinoDoc rhinoDoc)
    {
        RunCommand(rhinoDoc, RunMode.Interactive);
    }

    /// <summary>
    /// 标注墙长
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="currentPoint"></param>
    /// <param name="closestFiftyPoint"></param>
    /// <returns></returns>
    protected Point3d WallLengthTip(Point3d startPoint, Point3d currentPoint, bool closestFiftyPoint = true)
    {
        // Without a draw event there is nothing to draw on, so only the rounded current point is
        // returned.
        if (_getPointDrawEventArgs != null)
        {
            // Levels the cursor to the start's height so the measured length is horizontal.
            currentPoint.Z = startPoint.Z;
            if (currentPoint.EpsilonEquals(startPoint, 1)) return PointExtend.Round(currentPoint);

            Line wallLine;
            // The cursor lies on this ray, so ClosestFiftyPoint snaps to multiples of 50 from the
            // start: a cursor 1234 from the start ends at 1250.
            if (closestFiftyPoint)
            {
                var dir = currentPoint - startPoint;
                dir.Unitize();
                var temLine = new LineCurve(startPoint, startPoint + dir * 100000);
                var fromFiftyPoint = temLine.ClosestFiftyPoint(currentPoint);
                wallLine = new Line(startPoint, fromFiftyPoint);
            }
            else
            {
                wallLine = new Line(startPoint, currentPoint);
            }


            var pointMid = (startPoint + wallLine.To) / 2;
            var v = wallLine.UnitTangent;


            v.Unitize();
            var side = v;
            // The quarter turn about Z gives the side on which the text and arrows sit, offset
            // 2000 from the span.
            side.Rotate(Math.PI * 0.5, Vector3d.ZAxis);
            pointMid += side * 2000;

            var cplane =
                new Plane(pointMid, Vector3d.XAxis, Vector3d.YAxis);
            _getPointDrawEventArgs.Display.Draw3dText(Math.Round(wallLine.Length).ToString(), Color.White, cplane, 1400,
                null,
                false, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
            var aa = wallLine.From + side * 2000;
            var bb = wallLine.To + side * 2000;
            // The arrows run from 3500 before and 2500 after the label out to the offset ends of
            // the span.
            var ss = pointMid - v * 3500;
            var ee = pointMid + v * 2500;
            var line1 = new Line(ss, aa);
            var line2 = new Line(ee, bb);

            _getPointDrawEventArgs.Display.DrawArrow(line1, Color.White);
            _getPointDrawEventArgs.Display.DrawArrow(line2, Color.White);

            return PointExtend.Round(wallLine.To);
        }

        return PointExtend.Round(currentPoint);
    }
}

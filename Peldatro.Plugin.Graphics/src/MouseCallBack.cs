/*
 * Forwards Rhino mouse callbacks as events that carry the mouse position as a 2D viewport point.
 * Each override first lets the base callback run, then raises its event only if a handler is
 * attached. Presses and releases are split by button into separate left and right events.
 */
using System.Drawing;
using Point = System.Drawing.Point;

namespace Peldatro.Plugin.Graphics;

/// <summary>
/// Turns Rhino mouse callbacks into events carrying the viewport point.
/// </summary>
public class MouseCallBack : MouseCallback
{
    /// <summary>
    /// Handlers get pixel coordinates within the viewport, not world coordinates.
    /// </summary>
    public event Action<Point> MouseDoubleClick;
    public event Action<Point> MouseMove;
    public event Action<Point> LeftMouseDown;
    public event Action<Point> RightMouseDown;
    public event Action<Point> LeftMouseUp;
    public event Action<Point> RightMouseUp;
    protected override void OnMouseDoubleClick(MouseCallbackEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        MouseDoubleClick?.Invoke(e.ViewportPoint);
    }

    protected override void OnMouseMove(MouseCallbackEventArgs e)
    {
        base.OnMouseMove(e);
        MouseMove?.Invoke(e.ViewportPoint);

    }

    protected override void OnMouseDown(MouseCallbackEventArgs e)
    {
        base.OnMouseDown(e);
        // Only left and right buttons raise events; other buttons are ignored.
        if (e.MouseButton == MouseButton.Left)
        {
            LeftMouseDown?.Invoke(e.ViewportPoint);
        }
        // These are two separate checks, but a button is either left or right, so at most one
        // event fires per press.
        if (e.MouseButton == MouseButton.Right)
        {
            RightMouseDown?.Invoke(e.ViewportPoint);
        }
    }

    protected override void OnMouseUp(MouseCallbackEventArgs e)
    {
        base.OnMouseUp(e);
        // Releases follow the same left/right split as presses, so any other button raises no
        // release event.
        if (e.MouseButton == MouseButton.Left)
        {
            LeftMouseUp?.Invoke(e.ViewportPoint);
        }
        if (e.MouseButton == MouseButton.Right)
        {
            RightMouseUp?.Invoke(e.ViewportPoint);
        }
    }
}

/*
 * A GetPoint that forwards each dynamic-draw frame's arguments to the OnGetPointDynamicDraw event,
 * and drops all subscribers when disposed with disposing set.
 */
namespace Peldatro.Plugin.Graphics;
public class BaseGetPoint : GetPoint
{
    protected override void OnDynamicDraw(GetPointDrawEventArgs e)
    {
        //得到实时坐标
        OnGetPointDynamicDraw?.Invoke(this, e);
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            OnGetPointDynamicDraw = null;
        }
        base.Dispose(disposing);
    }
    public event EventHandler<GetPointDrawEventArgs> OnGetPointDynamicDraw;
}

/*
 * A Serilog sink that prefixes each event with the local long time and writes it to the Rhino
 * command line on the UI thread, locking the active document while queuing the write.
 */
namespace Peldatro.Extension;
public class RhinoLog : ILogEventSink
{
    public void Emit(LogEvent logEvent)
    {
        string msg = $"[{DateTime.Now.ToLongTimeString()}] {logEvent.RenderMessage()}";
        if (RhinoDoc.ActiveDoc == null)
        {
            RhinoApp.InvokeOnUiThread(() => { RhinoApp.WriteLine(msg); });
            return;
        }
        lock (RhinoDoc.ActiveDoc) RhinoApp.InvokeOnUiThread(() => { RhinoApp.WriteLine(msg); });
    }

}

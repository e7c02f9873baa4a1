/*
 * Two wait states for grid sketching: waiting to choose and waiting to set.
 */
namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Grid
{
    public enum WaitStaus
    {
        WaitToChoose,

        WaitToSet
    }
}

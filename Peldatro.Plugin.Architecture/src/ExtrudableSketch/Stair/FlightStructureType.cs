/*
 * Enumerates the five structure kinds a stair flight can be given.
 */
namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Stair
{
    public enum FlightStructureType
    {
        ATcSlab,

        ATbSlidingSupportSlab,

        ATaSlidingSupportSlab,

        SideBeam,

        CenterBeam
    }
}

/*
 * Abstract base for accessory slab objects; it adds nothing to RoomBaseObject beyond a constructor
 * that calls its base.
 */
using Peldatro.Plugin.Sketch.RenderObjects;

namespace Peldatro.Plugin.Structure.RenderObjects.Sketch.ExtrudableSketch.Slab
{
    public abstract class AccessorySlabBaseObject : RoomBaseObject
    {
        protected AccessorySlabBaseObject() : base()
        {
        }
    }
}

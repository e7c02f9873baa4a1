/*
 * Abstract sketch object base that adds no members to SketchBaseObject.
 */
namespace Peldatro.Plugin.Sketch.RenderObjects;

public abstract class ExtrudableSketchBaseObject : SketchBaseObject
{
    protected ExtrudableSketchBaseObject()
    {
    }
}

/*
 * A custom grip whose original location is the point it is constructed with.
 */
namespace Peldatro.Plugin.Graphics;
public class PeldatroGrip : CustomGripObject
{
    public PeldatroGrip(Point3d originalLocation)
    {
        OriginalLocation = originalLocation;
    }
}

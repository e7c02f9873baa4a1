/*
 * Declares a class whose only member is a private GetPolyline field.
 */
namespace Peldatro.Plugin.Graphics;
public class DrawPolygonSection
{
    GetPolyline _getPolyline;
}

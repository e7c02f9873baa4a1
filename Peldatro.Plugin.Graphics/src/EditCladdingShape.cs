/*
 * Pairs a long Id with an IShapeOutput shape as a plain data holder.
 */
namespace Peldatro.Plugin.Graphics;
public class EditCladdingShape
{
    public long Id { get; set; }
    public IShapeOutput Shape { get; set; }
}

/*
 * Plain data for one text item: its string, placement plane, height, and horizontal and vertical
 * alignment.
 */
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Peldatro.Geometry;

public class TextElement
{
    public string Text { get; set; }
    public Plane Plane { get; set; }
    public double TextHeight { get; set; }
    public TextHorizontalAlignment TextHorizontalAlignment { get; set; }
    public TextVerticalAlignment TextVerticalAlignment { get; set; }
}

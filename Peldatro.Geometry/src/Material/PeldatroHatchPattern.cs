/*
 * Named hatch pattern whose definition is held as text in Content.
 */
namespace Peldatro.Geometry.Material;

public class PeldatroHatchPattern
{
    public string Name { get; set; }
    public string Content { get; set; }
}

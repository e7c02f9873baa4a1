/*
 * Holds a wall's base Line and two integer widths, LeftWidth and RightWidth.
 */
namespace Peldatro.Plugin.Graphics;
public class CADWallInput
{
    public Line BaseCurve { get; set; }
    public int LeftWidth { get; set; }
    public int RightWidth { get; set; }
}

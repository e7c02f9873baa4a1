/*
 * Abstract door result base that adds left and right widths.
 */
namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;

public abstract class SideDoorOutputDTO : DoorBaseOutputDTO
{
    public int LeftWidth { get; set; }
    public int RightWidth { get; set; }
}

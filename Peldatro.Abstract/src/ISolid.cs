/*
 * Solid tied to a physical floor and a typical floor; all three ids are settable.
 */
namespace Peldatro.Abstract
{
    public interface ISolid
    {
        long PhysicalFloorId { get; set; }
        long Id { get; set; }
        long TypicalFloorId { get; set; }
    }
}

namespace Peldatro.Abstract
{
    /// <summary>
    /// Marker of the accessory structural members (tie columns, lintels, accessory beams, columns and slabs).
    /// </summary>
    public interface IAccessoryStructure
    {
    }
}

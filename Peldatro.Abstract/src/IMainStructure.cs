namespace Peldatro.Abstract
{
    /// <summary>
    /// Marker of the main structural members (columns, beams, slabs, shear and bearing walls).
    /// </summary>
    public interface IMainStructure
    {
    }
}

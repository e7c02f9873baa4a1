namespace Peldatro.Abstract
{
    /// <summary>
    /// Marker of the structural elements (columns, beams, slabs, shear walls and their accessories).
    /// </summary>
    public interface IStructure
    {
    }
}

/*
 * Declares a factory that turns raw drawing file bytes of a given file type into a
 * DrawingElementResolverBase.
 */
using Peldatro.Geometry;
using Peldatro.Abstract.Enum;

namespace Peldatro.Documentation.Application.Contracts.Interfaces
{
    public interface IDrawingElementResolverProvider
    {
        DrawingElementResolverBase CreateDrawingElementResolver(byte[] fileContent, DrawingFileType drawingFileType);
    }
}

/*
 * Keeps the raw file bytes and calls the abstract ReadFile from the constructor, so subclasses
 * parse before their own constructor bodies run.
 */
using System;

namespace Peldatro.Geometry
{
    /// <summary>
    /// File drawing element resolver
    /// </summary>
    public abstract class FileDrawingElementResolver : DrawingElementResolverBase, IDisposable
    {
        public byte[] FileBytes { get; }
        public FileDrawingElementResolver(byte[] fileContent)
        {
            FileBytes = fileContent;
            ReadFile();
        }
        public abstract void ReadFile();
        public abstract void Dispose();
    }
}

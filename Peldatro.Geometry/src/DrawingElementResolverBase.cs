using Rhino.Geometry;

namespace Peldatro.Geometry
{
    /// <summary>
    /// Base drawing element resolver
    /// </summary>
    public abstract class DrawingElementResolverBase
    {
        /// <summary>
        /// Gets curve from drawing
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns></returns>
        public abstract System.Collections.Generic.List<Curve> GetCurves(string key);

        /// <summary>
        /// Gets text elements from drawing
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns></returns>
        public abstract System.Collections.Generic.List<TextElement> GetTextElements(string key);
    }
}

using System.Linq;
using System.Reflection;
using Mapster;
using Rhino.Geometry;

namespace Peldatro.Common
{
    /// <summary>
    /// The project's object mapper, on Mapster: copies the members of the same name from one object
    /// into a new object of another type (an output DTO into its input DTO and back).
    /// </summary>
    public static class PeldatroAutoMapper
    {
        /// <summary>
        /// Rhino geometry is handed through as it is, as Workspace does for Curve: Mapster would
        /// build an empty curve of each concrete type (PolylineCurve, LineCurve...) instead.
        /// </summary>
        static PeldatroAutoMapper()
        {
            var passThrough = typeof(PeldatroAutoMapper).GetMethod(nameof(PassThrough), BindingFlags.NonPublic | BindingFlags.Static);
            foreach (var type in typeof(GeometryBase).Assembly.GetTypes().Where(t => t.IsPublic && typeof(GeometryBase).IsAssignableFrom(t)))
            {
                passThrough.MakeGenericMethod(type).Invoke(null, null);
            }
        }

        private static void PassThrough<TGeometry>() where TGeometry : GeometryBase
        {
            TypeAdapterConfig<TGeometry, TGeometry>.NewConfig().MapWith(geometry => geometry);
        }

        public static TDestination MapTo<TDestination>(this object source)
        {
            return source.Adapt<TDestination>();
        }

        public static TDestination MapTo<TSource, TDestination>(this TSource source)
        {
            return source.Adapt<TSource, TDestination>();
        }

        public static TDestination PeldatroMapTo<TDestination>(this object source)
        {
            return source.MapTo<TDestination>();
        }
    }
}

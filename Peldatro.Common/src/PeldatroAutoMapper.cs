using Mapster;

namespace Peldatro.Common
{
    /// <summary>
    /// The project's object mapper, on Mapster: copies the members of the same name from one object
    /// into a new object of another type (an output DTO into its input DTO and back).
    /// </summary>
    public static class PeldatroAutoMapper
    {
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

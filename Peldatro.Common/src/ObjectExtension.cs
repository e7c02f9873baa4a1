using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Rhino.Geometry;

namespace Peldatro
{
    public static class ObjectExtension
    {
        public static bool IsNull(this object obj) => obj is null;

        /// <summary>
        /// A deep copy: geometry through its own Duplicate, value types as they are, anything else
        /// (the [Serializable] DTOs and lists) through a binary round trip.
        /// </summary>
        public static T DeepClone<T>(this T obj)
        {
            if (obj == null || typeof(T).IsValueType)
            {
                return obj;
            }

            if (obj is GeometryBase geometry)
            {
                return (T)(object)geometry.Duplicate();
            }

            using var stream = new MemoryStream();
            var formatter = new BinaryFormatter();
            formatter.Serialize(stream, obj);
            stream.Position = 0;
            return (T)formatter.Deserialize(stream);
        }
    }
}

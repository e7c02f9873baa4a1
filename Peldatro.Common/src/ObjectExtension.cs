using MessagePack;
using Peldatro.Common.MessagePacks;
using Rhino.Geometry;

namespace Peldatro
{
    public static class ObjectExtension
    {
        public static bool IsNull(this object obj) => obj is null;

        /// <summary>
        /// A deep copy: geometry through its own Duplicate, value types as they are, anything else
        /// (DTOs, segments, lists) through a round trip of its runtime type in the hubs' MessagePack
        /// format, private members included.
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

            var type = obj.GetType();
            var options = PeldatroMessagePackOptions.CloneOptions;
            return (T)MessagePackSerializer.Deserialize(type, MessagePackSerializer.Serialize(type, obj, options), options);
        }
    }
}

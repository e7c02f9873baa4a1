using System;
using System.Collections;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Runtime;

namespace Peldatro.Common.MessagePacks
{
    /// <summary>
    /// The MessagePack options of the sketch and solid hubs: DTOs go by their members
    /// (contractless), a member typed as an interface or abstract class (IShapeInput, IShapeOutput,
    /// a DTO base) carries its concrete type, and Rhino geometry goes as its OpenNURBS JSON.
    /// </summary>
    public static class PeldatroMessagePackOptions
    {
        public static MessagePackSerializerOptions SerializerOptions { get; } = ContractlessStandardResolver.Options
            .WithResolver(CompositeResolver.Create(GeometryResolver.Instance, TypedResolver.Instance, ContractlessStandardResolver.Instance));

        private class GeometryResolver : IFormatterResolver
        {
            public static readonly GeometryResolver Instance = new GeometryResolver();

            public IMessagePackFormatter<T> GetFormatter<T>()
            {
                return typeof(GeometryBase).IsAssignableFrom(typeof(T)) ? (IMessagePackFormatter<T>)Activator.CreateInstance(typeof(GeometryFormatter<>).MakeGenericType(typeof(T))) : null;
            }
        }

        private class GeometryFormatter<T> : IMessagePackFormatter<T> where T : GeometryBase
        {
            public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                writer.Write(value.ToJSON(new SerializationOptions()));
            }

            public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                return reader.TryReadNil() ? null : (T)CommonObject.FromJSON(reader.ReadString());
            }
        }

        private class TypedResolver : IFormatterResolver
        {
            public static readonly TypedResolver Instance = new TypedResolver();

            public IMessagePackFormatter<T> GetFormatter<T>()
            {
                var type = typeof(T);
                var typed = (type.IsInterface || type.IsAbstract) && type != typeof(object) && !typeof(IEnumerable).IsAssignableFrom(type) && !typeof(GeometryBase).IsAssignableFrom(type);
                return typed ? new ForceTypelessFormatter<T>() : null;
            }
        }
    }
}

/*
 * Builds the MessagePack options of the hubs and of deep copies by chaining three resolvers. Each
 * type is offered first to GeometryResolver, then to TypedResolver, then to the contractless
 * resolver, and the first that returns a formatter is used. GeometryResolver takes Color,
 * Transform, Polyline and Rhino objects, TypedResolver takes interface and abstract member types,
 * and the rest go member by member. A null from a resolver passes the type on to the next one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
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
    /// a DTO base) carries its concrete type, Rhino geometry goes as its OpenNURBS JSON, the other
    /// Rhino objects (a segment's HatchPattern and Linetype) as their serialization data, a Color
    /// as its name or ARGB value, a Transform as its 16 values and a Polyline as its points.
    /// </summary>
    public static class PeldatroMessagePackOptions
    {
        /// <summary>
        /// Both custom resolvers come before the contractless one, so it only sees the types they
        /// return null for.
        /// </summary>
        public static MessagePackSerializerOptions SerializerOptions { get; } = ContractlessStandardResolver.Options
            .WithResolver(CompositeResolver.Create(GeometryResolver.Instance, TypedResolver.Instance, ContractlessStandardResolver.Instance));

        /// <summary>
        /// The same, with private members as well: DeepClone's copy keeps what an object holds for
        /// itself (an opening's fetched fire ratings, a beam's sections).
        /// </summary>
        internal static MessagePackSerializerOptions CloneOptions { get; } = ContractlessStandardResolverAllowPrivate.Options
            .WithResolver(CompositeResolver.Create(GeometryResolver.Instance, TypedResolver.Instance, ContractlessStandardResolverAllowPrivate.Instance));

        private class GeometryResolver : IFormatterResolver
        {
            public static readonly GeometryResolver Instance = new GeometryResolver();

            private static readonly Dictionary<Type, object> Formatters = new Dictionary<Type, object>
            {
                [typeof(Color)] = new ColorFormatter(),
                [typeof(Transform)] = new TransformFormatter(),
                [typeof(Polyline)] = new PolylineFormatter()
            };

            public IMessagePackFormatter<T> GetFormatter<T>()
            {
                // Color, Transform and Polyline are matched by exact type.
                if (Formatters.TryGetValue(typeof(T), out var known))
                {
                    return (IMessagePackFormatter<T>)known;
                }

                // GeometryBase is tested first because it also derives from CommonObject, and
                // abstract geometry such as Curve is accepted because FromJSON builds the concrete
                // object. A non-geometry CommonObject needs a constructor to call, so abstract
                // ones are left to TypedResolver.
                var formatter = typeof(GeometryBase).IsAssignableFrom(typeof(T)) ? typeof(GeometryFormatter<>) :
                    typeof(CommonObject).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract ? typeof(CommonObjectFormatter<>) : null;
                // Null lets the composite ask the next resolver; otherwise a formatter of the
                // closed type is made, e.g. GeometryFormatter<NurbsCurve>.
                return formatter == null ? null : (IMessagePackFormatter<T>)Activator.CreateInstance(formatter.MakeGenericType(typeof(T)));
            }
        }

        private class ColorFormatter : IMessagePackFormatter<Color>
        {
            public void Serialize(ref MessagePackWriter writer, Color value, MessagePackSerializerOptions options)
            {
                // Color.Empty goes as nil and reads back as Color.Empty; written as its ARGB value
                // 0 it would read back as transparent black, not as empty.
                if (value.IsEmpty)
                {
                    writer.WriteNil();
                }
                else if (value.IsKnownColor)
                {
                    // Color.Red goes as "Red" and FromName gives back a known color; FromArgb(255,
                    // 200, 10, 10) goes as its ARGB integer.
                    writer.Write(value.Name);
                }
                else
                {
                    writer.Write(value.ToArgb());
                }
            }

            public Color Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                // The next token's type (nil, string or integer) picks which of Serialize's three
                // branches wrote it.
                return reader.TryReadNil() ? Color.Empty :
                    reader.NextMessagePackType == MessagePackType.String ? Color.FromName(reader.ReadString()) : Color.FromArgb(reader.ReadInt32());
            }
        }

        private class TransformFormatter : IMessagePackFormatter<Transform>
        {
            public void Serialize(ref MessagePackWriter writer, Transform value, MessagePackSerializerOptions options)
            {
                // Row-major: index i is row i / 4, column i % 4, so i = 6 is M12.
                writer.WriteArrayHeader(16);
                for (var i = 0; i < 16; i++)
                {
                    writer.Write(value[i / 4, i % 4]);
                }
            }

            public Transform Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                // Starts from the all-zero struct, so entries an array shorter than 16 does not
                // reach stay zero.
                var value = new Transform();
                var count = reader.ReadArrayHeader();
                for (var i = 0; i < count; i++)
                {
                    value[i / 4, i % 4] = reader.ReadDouble();
                }

                return value;
            }
        }

        private class PolylineFormatter : IMessagePackFormatter<Polyline>
        {
            public void Serialize(ref MessagePackWriter writer, Polyline value, MessagePackSerializerOptions options)
            {
                // Goes through the resolver's Point3d[] formatter; a null polyline is written as a
                // null array.
                options.Resolver.GetFormatterWithVerify<Point3d[]>().Serialize(ref writer, value?.ToArray(), options);
            }

            public Polyline Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                var points = options.Resolver.GetFormatterWithVerify<Point3d[]>().Deserialize(ref reader, options);
                // A nil array gives a null Polyline rather than an empty one.
                return points == null ? null : new Polyline(points);
            }
        }

        /// <summary>
        /// A Rhino object that is not geometry (HatchPattern, Linetype): its ISerializable data as
        /// a map, read back through its serialization constructor.
        /// </summary>
        private class CommonObjectFormatter<T> : IMessagePackFormatter<T> where T : CommonObject
        {
            public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                var info = new SerializationInfo(typeof(T), new FormatterConverter());
                // GetObjectData fills the info with the object's own entries, and each is written
                // as its name and then its value through PrimitiveObjectFormatter.
                value.GetObjectData(info, new StreamingContext());
                writer.WriteMapHeader(info.MemberCount);
                foreach (var entry in info)
                {
                    writer.Write(entry.Name);
                    PrimitiveObjectFormatter.Instance.Serialize(ref writer, entry.Value, options);
                }
            }

            public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                var info = new SerializationInfo(typeof(T), new FormatterConverter());
                for (var count = reader.ReadMapHeader(); count > 0; count--)
                {
                    info.AddValue(reader.ReadString(), PrimitiveObjectFormatter.Instance.Deserialize(ref reader, options));
                }

                // Calls the type's (SerializationInfo, StreamingContext) constructor, public or
                // not; a type without one throws here.
                return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { info, new StreamingContext() }, null);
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

                // One string: the OpenNURBS JSON under default serialization options.
                writer.Write(value.ToJSON(new SerializationOptions()));
            }

            public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                // FromJSON builds the concrete geometry the JSON holds, which the cast accepts for
                // an abstract T such as Curve.
                return reader.TryReadNil() ? null : (T)CommonObject.FromJSON(reader.ReadString());
            }
        }

        private class TypedResolver : IFormatterResolver
        {
            public static readonly TypedResolver Instance = new TypedResolver();

            public IMessagePackFormatter<T> GetFormatter<T>()
            {
                var type = typeof(T);
                // Collections keep their own formatters, so only their elements are typed; object
                // is left to the contractless resolver.
                var typed = (type.IsInterface || type.IsAbstract) && type != typeof(object) && !typeof(IEnumerable).IsAssignableFrom(type) && !typeof(GeometryBase).IsAssignableFrom(type);
                // ForceTypelessFormatter writes the runtime type's name with the value, so an
                // IShapeInput member reads back as the concrete DTO that was sent.
                return typed ? new ForceTypelessFormatter<T>() : null;
            }
        }
    }
}

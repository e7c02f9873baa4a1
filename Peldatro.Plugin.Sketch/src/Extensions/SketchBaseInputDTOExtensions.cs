/*
 * Reflection helpers that apply a Rhino transform to the geometric properties of a sketch input
 * DTO and copy the remaining properties from another DTO. Transform walks the public writable
 * properties and sends single values, and the elements of collections with one generic argument,
 * through GetTransformValue. GetTransformValue handles the listed Rhino geometry types and returns
 * all other values unchanged. Format skips the same geometry types, so the two methods split a
 * DTO's properties between them.
 */
using Peldatro.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Rhino.Geometry;
using System;
using System.Collections;
using System.Linq;

namespace Peldatro.Plugin.Sketch.Extensions;


public static class SketchBaseInputDTOExtensions
{


    /// <summary>
    /// Copies every writable public property of other onto obj, looking the properties up on obj's
    /// type, so other must share that type.
    /// </summary>
    private static void SetObject(object obj, object other)
    {
        var fields = obj.GetType().GetProperties();
        foreach (var field in fields)
        {
            if (field.CanWrite)
            {
                field.SetValue(obj, field.GetValue(other));
            }
        }
    }

    public static void Transform(this SketchBaseInputDto sketchBaseInput, Transform transform)
    {
        var fields = sketchBaseInput.GetType().GetProperties();
        foreach (var field in fields)
        {
            if (field.CanWrite)
            {
                // Collections are handled element by element, with the single generic argument
                // used as the element type.
                if (field.PropertyType.Name.Contains("List") || field.Name.Contains("IEnumerable") || field.PropertyType.IsArray)
                {
                    var argsTs = field.PropertyType.GetGenericArguments();
                    if (argsTs.Count() == 1)
                    {
                        var arg = argsTs[0];

                        if (field.GetValue(sketchBaseInput) is IEnumerable value)
                        {
                            // Value-type elements such as Point3d come back as transformed copies,
                            // so each one has to be written back into the list by index.
                            if (arg.IsValueType && value is IList list && !list.IsReadOnly)
                            {
                                for (int i = 0; i < list.Count; i++)
                                {
                                    list[i] = GetTransformValue(arg, list[i], transform);
                                }
                            }
                            else
                            {
                                // Reference elements go through GetTransformValue, and SetObject
                                // then copies the returned object's properties onto the element.
                                foreach (var a in value)
                                {
                                    var newTranformValue = GetTransformValue(arg, a, transform);
                                    SetObject(a, newTranformValue);
                                }
                            }
                            // The same collection instance is assigned back to the property.
                            field.SetValue(sketchBaseInput, value);

                        }
                    }
                }
                else
                {
                    // Non-collection properties are replaced with the transformed value, which for
                    // a struct is a new copy.
                    var fieldValue = field.GetValue(sketchBaseInput);
                    fieldValue = GetTransformValue(field.PropertyType, fieldValue, transform);
                    field.SetValue(sketchBaseInput, fieldValue);
                }
            }
        }
    }

    /// <summary>
    /// Returns null for null input. A value whose declared type derives from GeometryBase is
    /// transformed in place and returned as the same object. Struct types are unboxed, transformed
    /// as a copy and returned boxed.
    /// </summary>
    private static object GetTransformValue(Type type, object value, Transform transform)
    {
        if (value == null) return null;
        if (type.IsSubclassOf(typeof(GeometryBase)))
        {
            var newValue = value as GeometryBase;
            newValue.Transform(transform);
            return newValue;
        }
        else if (type == typeof(Point3d))
        {
            var newValue = (Point3d)value;
            newValue.Transform(transform);
            return newValue;
        }
        else if (type == typeof(Plane))
        {
            var newValue = (Plane)value;
            newValue.Transform(transform);
            return newValue;
        }
        else if (type == typeof(Line))
        {
            var newValue = (Line)value;
            newValue.Transform(transform);
            return newValue;
        }
        else if (type == typeof(Arc))
        {
            var newValue = (Arc)value;
            newValue.Transform(transform);
            return newValue;
        }
        else if (type == typeof(Vector3d))
        {
            var newValue = (Vector3d)value;
            newValue.Transform(transform);
            return newValue;
        }
        else if (type == typeof(PeldatroText))
        {
            var newValue = value as PeldatroText;
            newValue.Plane.Transform(transform);
            return newValue;
        }
        else if (type == typeof(TextEntity))
        {
            var newValue = value as TextEntity;
            newValue.Transform(transform);
            return newValue;
        }
        else return value;
    }

    /// <summary>
    /// 格式化：复制非几何属性
    /// </summary>
    public static void Format(this SketchBaseInputDto sketchBaseInput, SketchBaseInputDto other)
    {
        var fields = sketchBaseInput.GetType().GetProperties();
        foreach (var field in fields)
        {
            if (field.PropertyType.IsSubclassOf(typeof(GeometryBase))) continue;
            if (field.PropertyType == typeof(Point3d)) continue;
            if (field.PropertyType == typeof(Plane)) continue;
            if (field.PropertyType == typeof(Line)) continue;
            if (field.PropertyType == typeof(Arc)) continue;
            if (field.PropertyType == typeof(Vector3d)) continue;
            if (field.PropertyType == typeof(PeldatroText)) continue;
            if (field.PropertyType == typeof(TextEntity)) continue;
            // Copies each readable and writable property except Id from other, so the target keeps
            // its own geometry and identity.
            if (field.CanWrite && field.CanRead && field.Name != "Id")
            {
                var value = field.GetValue(other);
                field.SetValue(sketchBaseInput, value);
            }
        }
    }
}

/*
 * Forms the abstract base of every sketch input, holding identity, floor and building, display and
 * copy flags, and the reflection-based geometry transform used when copying. Copy deep-clones the
 * input, then TransformSketch walks each writable public property. It passes single values, and
 * the elements of lists or arrays, to GetTransformValue; reference items are updated in place and
 * value-type items are written back by index. GetTransformValue moves Rhino geometry, points,
 * vectors, planes, lines, arcs, transforms and text, and reports whether any moved geometry's
 * bounding box still meets its old one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Properties;
using Rhino.Geometry;
using Peldatro.Abstract;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    [Serializable]
    public abstract class SketchBaseInputDto : IInputDto, IShapeInput, IPropertyWindow
    {
        public abstract PeldatroObjectType ObjectType { get; }
        public long Id { get; set; }

        /// <summary>
        ///     截取Id后4位显示
        /// </summary>
        public string ShortId
        {
            get
            {
                // Keeps the last four characters of Id: 123456 gives "3456", 42 stays "42", and
                // -12345 gives "2345".
                var shortId = Id.ToString();
                return shortId.Length > 4 ? shortId.Substring(shortId.Length - 4) : shortId.ToString();
            }
        }

        public virtual bool IsDisplayCopy { get; } = true;

        /// <summary>
        ///     是否允许复制到相似层
        /// </summary>
        public virtual bool IsDisplayCopyToFloor { get; } = true;
        public virtual bool IsDisplayMirror { get; } = true;

        /// <summary>
        ///     是否已绘制几何形体
        /// </summary>
        public bool IsDrawn { get; set; }

        public virtual int Priority { get; } = 0;
        public long TypicalFloorId { get; set; }

        /// <summary>
        ///     楼层名称
        /// </summary>
        public string TypicalFloorName { get; set; }

        public long BuildingId { get; set; }


        /// <summary>
        /// 是否为新增，默认为新增
        /// 修改后需要重新生成几何对象
        /// </summary>
        public virtual bool IsAdd => true;

        public abstract string DisplayName { get; }

        public abstract Discipline Discipline { get; }

        /// <summary>
        /// 构件是否允许延展至楼层向上或向下
        /// </summary>
        public virtual bool IsExtend { get; set; } = false;

        public virtual byte[] Icon => Resources.ab_icon;

        public long CopyId { get; set; }

        public long SourceSketchId { get; set; }

        /// <summary>
        /// 复制对象，复制后，需要重新生成几何对象
        /// </summary>
        /// <param name="xform"></param>
        /// <returns></returns>
        public virtual SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            // Cloning first matters because TransformSketch mutates geometry objects in place;
            // without the clone, the source's curves and bodies would move too.
            var ob = ObjectExtension.DeepClone(this);
            bool isExistOverlap;
            ob.TransformSketch(xform, out isExistOverlap);
            return ob;
        }

        /// <summary>
        /// 是否复制到类似的楼层
        /// </summary>
        /// <param name="typicalFloor"></param>
        /// <returns></returns>
        public virtual void Copy(ChangedTypicalFloorDTO typicalFloor)
        {
            // A null floor leaves TypicalFloorId and TypicalFloorName unchanged; nothing else is
            // reset here.
            if (typicalFloor != null)
            {
                TypicalFloorId = typicalFloor.Id;
                TypicalFloorName = typicalFloor.Name;
            }
        }
        /// <summary>
        ///复制前调整的参数
        /// </summary>
        /// <returns></returns>
        public virtual SketchBaseInputDto[] CopyBefore(IEnumerable<SketchBaseOutputDto> OriginTypicalFloorSketches)
        {
            // The base returns only this input; overrides can return several or adjusted inputs
            // based on the sketches of the source floor.
            return new[] { this };
        }

        /// <summary>
        ///     对象复制
        /// </summary>
        private static void SetObject(object obj, object other)
        {
            // Reads properties from obj's runtime type and copies each writable one from other
            // onto obj. This keeps obj's identity, so references held elsewhere see the new
            // values.
            var type = obj.GetType();
            var fs = type.GetProperties();

            foreach (var f in fs)
            {
                if (f.CanWrite) f.SetValue(obj, f.GetValue(other));
            }
        }


        /// <summary>
        /// 转换 图形
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="isExistOverlap"></param>
        public void TransformSketch(Transform transform, out bool isExistOverlap)
        {
            var type = GetType();
            var properties = type.GetProperties();
            isExistOverlap = false;
            foreach (var propertyInfo in properties)
            {
                if (!propertyInfo.CanWrite) continue;
                var name = propertyInfo.PropertyType.Name;
                // Type names are matched as text, so List<T> ("List`1") qualifies. A non-generic
                // type such as Point3dList also qualifies, but it has no generic argument and is
                // skipped below.
                if (name.Contains("List") || propertyInfo.Name.Contains("IEnumerable") ||
                    propertyInfo.PropertyType.IsArray)
                {
                    var types = propertyInfo.PropertyType.IsArray
                        ? new[] { propertyInfo.PropertyType.GetElementType() }
                        : propertyInfo.PropertyType.GetGenericArguments();
                    // Only collections with a single generic argument are transformed; arrays use
                    // their element type.
                    if (types.Count() == 1)
                    {
                        var listType = types[0];
                        var list = propertyInfo.GetValue(this) as IEnumerable;
                        // A null collection is skipped and stays null.
                        if (list == null) continue;
                        var index = 0;
                        // Iterates a snapshot made by ToList, so writing into indexedList does not
                        // disturb the enumeration.
                        foreach (var item in list.Cast<object>().ToList())
                        {
                            // Each item is transformed as a whole by its element type, then
                            // written back into the same item object, or into its slot for value types.
                            var transformValue = GetTransformValue(listType, item, transform, out var tempOverlap);
                            // For List<int>, each value comes back unchanged and is rewritten in
                            // its slot; for List<Point3d>, each point is replaced by its moved
                            // copy.
                            if (listType.IsValueType && list is IList indexedList) indexedList[index] = transformValue;
                            else SetObject(item, transformValue);
                            index++;
                            if (tempOverlap) isExistOverlap = true;
                        }

                        propertyInfo.SetValue(this, list);
                    }
                }
                else
                {
                    // Reassignment is needed for struct properties such as Plane or Point3d, whose
                    // transformed values are copies; strings, numbers and enums come back
                    // unchanged.
                    var propertyValue = propertyInfo.GetValue(this);
                    propertyValue = GetTransformValue(propertyInfo.PropertyType, propertyValue, transform,
                        out var isOverlap);
                    propertyInfo.SetValue(this, propertyValue);
                    if (isOverlap) isExistOverlap = true;
                }
            }
        }


        /// <summary>
        /// 获取转换后的值
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        private static object GetTransformValue(Type type, object value, Transform transform, out bool isExistOverlap)
        {
            // Starts false and only the GeometryBase branch can set it; a null value returns null
            // straight away.
            isExistOverlap = false;
            if (value == null) return null;
            // IsSubclassOf is false for GeometryBase itself, so only properties typed as a derived
            // class, such as Curve or Brep, are moved here.
            if (type.IsSubclassOf(typeof(GeometryBase)))
            {
                GeometryBase geometry = value as GeometryBase;
                // The clone preserves the pre-move bounding box. The geometry itself is moved in
                // place and returned, so every holder of that object sees the move.
                GeometryBase oldGeometry = geometry.DeepClone<GeometryBase>();
                geometry.Transform(transform);
                // Example: a box spanning X 0 to 1000 moved 500 along X still meets its old box,
                // so overlap is true; moved 2000, the intersection is invalid and overlap stays
                // false.
                isExistOverlap = BoundingBox.Intersection(oldGeometry.GetBoundingBox(true), geometry.GetBoundingBox(true)).IsValid;
                return geometry;
            }
            if (type == typeof(Point3d))
            {
                // Point3d is a struct, so the unboxed copy is moved and returned, and the caller
                // stores it back.
                var point = (Point3d)value;
                point.Transform(transform);
                return point;
            }

            if (type == typeof(Transform))
            {
                var originTransform = (Transform)value;
                // The new transform is applied after the stored one: a stored translation T
                // followed by a copy move M becomes M·T.
                return Transform.Multiply(transform, originTransform);
            }

            if (type == typeof(Plane))
            {
                var plane = (Plane)value;
                plane.Transform(transform);
                return plane;
            }

            if (type == typeof(Line))
            {
                var line = (Line)value;
                line.Transform(transform);
                return line;
            }

            if (type == typeof(Arc))
            {
                var arc = (Arc)value;
                arc.Transform(transform);
                return arc;
            }

            if (type == typeof(Vector3d))
            {
                var vector = (Vector3d)value;
                vector.Transform(transform);
                return vector;
            }

            if (type == typeof(PeldatroText))
            {
                var text = value as PeldatroText;
                // Only the text plane moves; Plane is a struct, so whether this changes the stored
                // text depends on PeldatroText.
                text.Plane.Transform(transform);
                return text;
            }

            if (type == typeof(TextEntity))
            {
                var textEntity = value as TextEntity;
                textEntity.Transform(transform);
                return textEntity;
            }

            if (type == typeof(Polyline))
            {
                // Polyline is a class, so the same instance is moved in place and returned.
                Polyline polyline = value as Polyline;
                polyline.Transform(transform);
                return polyline;
            }

            // Any other type, such as numbers, strings, enums or nested objects, is returned as
            // is; geometry inside such nested objects is not moved.
            return value;
        }
    }
}

/*
 * Class attribute that turns a type into a menu entry, giving its name, key, order number, object
 * type code and an optional PKey. Inherited is false, so each subclass needs its own attribute.
 */
using System;

namespace Peldatro.Abstract
{
    /// <summary>
    /// 将类型作为一个菜单项
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ObjectMenuAttribute : Attribute
    {
        public string PKey { get; }
        public string Name { get; }
        public string Key { get; }
        public int OrderNo { get; }
        /// <summary>
        /// ObjectType is a plain int here, not a PeldatroObjectType.
        /// </summary>
        public int ObjectType { get; }
        /// <summary>
        /// pKey defaults to null, and every value is fixed at construction because the properties
        /// have no setters.
        /// </summary>
        public ObjectMenuAttribute(string name, string key, int orderNo, int objectType, string pKey = null)
        {
            this.Name = name;
            this.Key = key;
            this.OrderNo = orderNo;
            this.ObjectType = objectType;
            this.PKey = pKey;
        }
    }
}

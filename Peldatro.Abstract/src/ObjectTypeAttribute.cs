using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Abstract
{
    public class ObjectTypeAttribute : Attribute
    {
        public PeldatroObjectType ObjectType { get; set; }
        /// <summary>
        /// Ties a class to one element kind from PeldatroObjectType.
        /// </summary>
        public ObjectTypeAttribute(PeldatroObjectType objectType)
        {
            this.ObjectType = objectType;
        }
    }
}

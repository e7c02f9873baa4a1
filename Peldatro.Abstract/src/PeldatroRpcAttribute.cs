/*
 * Attribute with public Route and Method fields; they are set as named arguments, since the
 * constructor takes no parameters.
 */
using System;

namespace Peldatro.Abstract
{
    public class PeldatroRpcAttribute : Attribute
    {
        public string Route;
        public string Method;

        public PeldatroRpcAttribute()
        {
        }
    }
}

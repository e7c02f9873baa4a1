/*
 * Class attribute carrying an Ignore flag; because Inherited is true, subclasses of a marked class
 * carry it as well, at most once.
 */
using System;

namespace Peldatro.Abstract
{
    /// <summary>
    /// 不允许在菜单中自动生成新增实现类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class NotMenuAttribute : Attribute
    {
        public bool Ignore { get; }
        public NotMenuAttribute(bool ignore)
        {
            Ignore = ignore;
        }
    }
}

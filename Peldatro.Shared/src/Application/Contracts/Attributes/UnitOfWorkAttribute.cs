using System;

namespace Peldatro.Shared.Application.Contracts.Attributes
{
    /// <summary>
    /// 加上这个标记的方法，调用时启动一个事务
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class UnitOfWorkAttribute : Attribute
    {
        /// <summary>
        /// 是否推到cap服务器
        /// </summary>
        public bool SharedToCap { get; set; } = false;
    }
}

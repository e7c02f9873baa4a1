/*
 * Method attribute carrying a log name, inherited by overriding methods.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.Attributes
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class OperateLogAttribute : Attribute
    {
        public string LogName { get; set; }
    }
}

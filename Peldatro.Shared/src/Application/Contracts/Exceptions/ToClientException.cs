/*
 * Exception whose constructor passes the given text straight through as the exception Message.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.Exceptions
{
    /// <summary>
    /// 用于这个异常类型的错误消息， 会直接显示给用户
    /// </summary>
    public class ToClientException : Exception
    {
        public ToClientException(string errorMsg) : base(errorMsg)
        {
        }

    }
}

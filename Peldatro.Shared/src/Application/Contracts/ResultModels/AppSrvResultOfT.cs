/*
 * Holds either a TValue in Content or a ProblemDetails, with IsSuccess true exactly when
 * ProblemDetails is null; implicit conversions let methods return a value, a ProblemDetails or a
 * non-generic AppSrvResult directly.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.ResultModels;

/// <summary>
/// 应用层返回结果
/// </summary>
/// <typeparam name="TValue">返回结果实际值类型</typeparam>
[Serializable]
public sealed class AppSrvResult<TValue>
{
    public AppSrvResult()
    {
    }

    public AppSrvResult(TValue value)
    {
        Content = value;
    }

    public AppSrvResult(ProblemDetails problemDetails)
    {
        this.ProblemDetails = problemDetails;
    }

    /// <summary>
    /// 是否执行成功
    /// </summary>
    public bool IsSuccess => this.ProblemDetails == null;

    /// <summary>
    /// 正文内容
    /// </summary>
    public TValue Content { get; set; }

    /// <summary>
    /// 错误详情
    /// </summary>
    public ProblemDetails ProblemDetails { get; set; }

    /// <summary>
    /// 可以将content封存为隐式转换
    /// </summary>
    /// <param name="result"></param>
    public static implicit operator AppSrvResult<TValue>(AppSrvResult result)
    {
        // Copies only ProblemDetails, so a successful non-generic result becomes a success with
        // default Content; result must not be null.
        return new AppSrvResult<TValue>() { Content = default(TValue), ProblemDetails = result.ProblemDetails };
    }

    public static implicit operator AppSrvResult<TValue>(ProblemDetails problemDetails)
    {
        return new AppSrvResult<TValue>() { Content = default(TValue), ProblemDetails = problemDetails };
    }

    /// <summary>
    /// Wraps a plain value as a success, leaving ProblemDetails null.
    /// </summary>
    public static implicit operator AppSrvResult<TValue>(TValue value)
    {
        return new AppSrvResult<TValue>(value);
    }
}

/*
 * Wraps the outcome of an operation that returns no value; it counts as successful exactly when
 * ProblemDetails is null.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.ResultModels;

/// <summary>
/// 应用服务返回结果
/// 注意：AddProject 之类的Api如果创建项目成功没有返回值则.NET会将其小写化的响应，直接用newton parse报错
/// </summary>
[Serializable]
public sealed class AppSrvResult
{
    public AppSrvResult()
    {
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
    /// 错误详情
    /// </summary>
    public ProblemDetails ProblemDetails { get; set; }

    /// <summary>
    /// Lets a method returning AppSrvResult return a ProblemDetails directly; a null argument
    /// yields a success.
    /// </summary>
    public static implicit operator AppSrvResult(ProblemDetails problemDetails)
    {
        return new AppSrvResult { ProblemDetails = problemDetails };
    }
}

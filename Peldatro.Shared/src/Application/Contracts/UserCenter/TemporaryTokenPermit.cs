/*
 * Carries the client codes, response mode, URL and user id of a temporary token permit as plain
 * settable properties.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.UserCenter;

/// <summary>
/// 临时Token许可证
/// </summary>
[Serializable]
public class TemporaryTokenPermit
{
    /// <summary>
    /// 客户端编号，发起签发Token请求的客户端编号
    /// </summary>
    public string ReqClientCode { get; set; }

    public string ClientCode { get; set; }

    public string ResponeMode { get; set; }

    public string Url { get; set; }

    public long UserId { get; set; }
}

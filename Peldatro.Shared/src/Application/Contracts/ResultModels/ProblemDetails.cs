/*
 * Describes an error response with status, title, detail, instance and type, plus extra members in
 * Extensions, and renders it as JSON in ToString through Newtonsoft.Json with the project's
 * default settings.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Peldatro.Infra.Core.Json.SystemTextJson;

namespace Peldatro.Shared.Application.Contracts.ResultModels;

/// <summary>
/// 相应体错误详情
/// </summary>
[Serializable]
public sealed class ProblemDetails
{
    public ProblemDetails()
    {
    }

    public ProblemDetails(HttpStatusCode? statusCode, string detail = null, string title = null,
        string instance = null,
        string type = null)
    {
        // A null status code becomes 400; for example, new ProblemDetails(null, "bad id") gets
        // Status 400, the default title below and a Type built from 400.
        var caseStatus = statusCode.HasValue ? (int)statusCode.Value : 400;
        Status = caseStatus;

        title ??= "参数错误";

        Title = title;
        Detail = detail;
        Instance = instance;
        type ??= $"https://httpstatuses.com/{caseStatus}";
        Type = type;
    }

    [Newtonsoft.Json.JsonProperty(PropertyName = "detail")]
    public string Detail { get; set; }

    /// <summary>
    /// As extension data, these entries are written as top-level JSON members beside the named
    /// ones, and unmatched members land here when reading.
    /// </summary>
    [Newtonsoft.Json.JsonExtensionData]
    public IDictionary<string, object> Extensions { get; } = new Dictionary<string, object>();

    [Newtonsoft.Json.JsonProperty(PropertyName = "instance")]
    public string Instance { get; set; }

    [Newtonsoft.Json.JsonProperty(PropertyName = "status")]
    public int Status { get; set; }

    [Newtonsoft.Json.JsonProperty(PropertyName = "title")]
    public string Title { get; set; }

    [Newtonsoft.Json.JsonProperty(PropertyName = "type")]
    public string Type { get; set; }

    public override string ToString()
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(this, PeldatroJsonHelper.GetPeldatroDefaultOptions());
    }
}

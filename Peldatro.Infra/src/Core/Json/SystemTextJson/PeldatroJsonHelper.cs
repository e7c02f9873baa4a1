using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Peldatro.Infra.Core.Json.SystemTextJson;

public static class PeldatroJsonHelper
{
    /// <summary>
    /// The project's default JSON settings: camel-case names, nulls left out.
    /// </summary>
    public static JsonSerializerSettings GetPeldatroDefaultOptions()
    {
        return new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };
    }
}

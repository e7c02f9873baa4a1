using Newtonsoft.Json;

namespace Peldatro.Common.Json
{
    /// <summary>
    /// The JSON settings of the gateway's bodies: abstract members (IShapeInput, Curve...) carry
    /// their type name, so that they come back as the concrete type that was sent.
    /// </summary>
    public static class JsonSettings
    {
        public static JsonSerializerSettings JsonSerializerSettings { get; } = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            NullValueHandling = NullValueHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };
    }
}

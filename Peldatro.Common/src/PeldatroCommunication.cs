namespace Peldatro.Common
{
    /// <summary>
    /// Where the gateway is: the plug-in sets both at load, and every request URL is built from
    /// them (GatewayHost + Prefix + the API path).
    /// </summary>
    public static class PeldatroCommunication
    {
        public static string GatewayHost { get; set; }

        public static string Prefix { get; set; } = string.Empty;
    }
}

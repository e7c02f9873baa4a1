using System.Net;
using System.Net.Sockets;

namespace Peldatro.Plugin.Tests
{
    internal static class Loopback
    {
        /// <summary>
        /// A port of 127.0.0.1 that nothing listens on.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}

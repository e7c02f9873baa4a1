/*
 * Gives tests free loopback ports and starts the service process the tests call. StartService
 * finds the repository root by walking up to build-and-test.sh. It then launches the built DLL
 * with dotnet on a fresh port and polls with TCP connects until the service accepts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Peldatro.Plugin.Tests
{
    internal static class Loopback
    {
        /// <summary>
        /// A port of 127.0.0.1 that nothing listens on.
        /// </summary>
        public static int FreePort()
        {
            // Port 0 makes the OS choose an unused port. The probe is stopped at once so the
            // caller can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Starts the services stand-in (stubs/SketchService) on a free port of 127.0.0.1 and
        /// returns once it listens.
        /// </summary>
        public static Process StartService(out int port)
        {
            port = FreePort();
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "build-and-test.sh")))
            {
                root = Path.GetDirectoryName(root);
            }

            var dll = Path.Combine(root, "stubs", "SketchService", "bin", "Debug", "net10.0", "SketchService.dll");
            var service = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:{port}") { UseShellExecute = false, RedirectStandardOutput = true });
            // This makes up to 100 polls 200 ms apart, about 20 seconds in all. The process is
            // returned even if it never starts listening.
            for (var i = 0; i < 100 && !Listening(port); i++)
            {
                Thread.Sleep(200);
            }

            return service;
        }

        private static bool Listening(int port)
        {
            try
            {
                using var client = new TcpClient();
                client.Connect(IPAddress.Loopback, port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}

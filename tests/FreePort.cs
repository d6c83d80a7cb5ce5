using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Enterprise.Tests
{
    /// <summary>
    /// Ports for the stand-in servers the tests start: free on 127.0.0.1, and never the same twice in
    /// a run, so that no client connection kept alive to an earlier server reaches a later one.
    /// </summary>
    internal static class FreePort
    {
        private static readonly HashSet<int> Given = new HashSet<int>();

        public static int Next()
        {
            while (true)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                if (Given.Add(port))
                    return port;
            }
        }
    }
}

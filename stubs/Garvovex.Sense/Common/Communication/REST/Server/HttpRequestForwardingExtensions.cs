// Stand-in for the maker's HTTP server layer: what a reverse proxy in front of the service says about the
// address the client used (X-Forwarded-Host, X-Forwarded-Port, X-Forwarded-Proto).
using System.Globalization;
using Garvovex.Sense.Common.Communication.Server;

namespace Garvovex.Sense.Common.Communication.REST.Server
{
    public static class HttpRequestForwardingExtensions
    {
        public static bool TryGetForwardedHost(this IHttpListenerRequestWrapper httpRequest, out string host)
        {
            host = FirstValue(httpRequest, "X-Forwarded-Host");
            // "name:port" and "[v6]:port" lose the port; a bare IPv6 address keeps its colons.
            var portSeparator = host?.LastIndexOf(':') ?? -1;
            if (portSeparator > 0 && (host.StartsWith("[") ? host[portSeparator - 1] == ']' : host.IndexOf(':') == portSeparator))
            {
                host = host.Substring(0, portSeparator);
            }
            return !string.IsNullOrEmpty(host);
        }

        public static bool TryGetForwardedPort(this IHttpListenerRequestWrapper httpRequest, out int port)
        {
            return int.TryParse(FirstValue(httpRequest, "X-Forwarded-Port"), NumberStyles.None, CultureInfo.InvariantCulture, out port);
        }

        public static bool TryGetForwardedProtocol(this IHttpListenerRequestWrapper httpRequest, out string protocol)
        {
            protocol = FirstValue(httpRequest, "X-Forwarded-Proto")?.ToLowerInvariant();
            return !string.IsNullOrEmpty(protocol);
        }

        /// <summary>The first (client-side) entry of a comma-separated forwarding header.</summary>
        private static string FirstValue(IHttpListenerRequestWrapper httpRequest, string header)
        {
            var value = httpRequest?.Headers?[header];
            return string.IsNullOrWhiteSpace(value) ? null : value.Split(',')[0].Trim();
        }
    }
}

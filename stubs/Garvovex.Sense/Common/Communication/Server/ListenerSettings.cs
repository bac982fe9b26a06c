// Stand-in for the maker's HTTP server layer: where the listeners bind. The code asks for "https://+:port/";
// the settings HttpListenerHost (e.g. 127.0.0.1) and HttpListenerScheme (http or https), read from appSettings
// or else from environment variables of the same name, replace host and scheme. https under Mono needs the
// port's certificate configured for HttpListener (httpcfg).
using System;
using System.Configuration;

namespace Garvovex.Sense.Common.Communication.Server
{
    public static class ListenerSettings
    {
        public const string HostSetting = "HttpListenerHost";
        public const string SchemeSetting = "HttpListenerScheme";

        public static string Get(string name)
        {
            string value = null;
            try
            {
                value = ConfigurationManager.AppSettings[name];
            }
            catch (ConfigurationErrorsException)
            {
            }
            return string.IsNullOrWhiteSpace(value) ? Environment.GetEnvironmentVariable(name) : value;
        }

        /// <summary>Builds the listener prefix for a port, base path and the scheme the code asks for.</summary>
        public static string BuildPrefix(bool https, int port, string basePath)
        {
            var path = "/" + (basePath ?? string.Empty).Trim('/');
            return AdjustPrefix((https ? "https" : "http") + "://+:" + port + (path == "/" ? "/" : path + "/"));
        }

        /// <summary>Applies the host and scheme settings to a prefix such as "https://+:4242/".</summary>
        public static string AdjustPrefix(string prefix)
        {
            var schemeEnd = prefix.IndexOf("://", StringComparison.Ordinal);
            var hostStart = schemeEnd + 3;
            var portStart = prefix.IndexOf(':', hostStart);
            var pathStart = prefix.IndexOf('/', hostStart);
            var hostEnd = portStart >= 0 && portStart < pathStart ? portStart : pathStart;

            var scheme = Get(SchemeSetting);
            var host = Get(HostSetting);
            return (string.IsNullOrWhiteSpace(scheme) ? prefix.Substring(0, schemeEnd) : scheme.Trim().ToLowerInvariant())
                   + "://"
                   + (string.IsNullOrWhiteSpace(host) ? prefix.Substring(hostStart, hostEnd - hostStart) : host.Trim())
                   + prefix.Substring(hostEnd);
        }
    }
}

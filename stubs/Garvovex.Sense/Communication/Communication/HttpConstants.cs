// Stand-in for the maker's Garvovex.Sense.Communication.Communication.HttpConstants: the X-Garvovex-* header names
// and the forms of their values, shared by the REST engine, the websocket server and the service.
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Communication.Communication.Proxy;

namespace Garvovex.Sense.Communication.Communication
{
    public static class HttpConstants
    {
        public static class Headers
        {
            public const string USER = "X-Garvovex-User";
            public const string PROXY_ID = "X-Garvovex-ProxyId";
            public const string PROXY_SESSION = "X-Garvovex-ProxySession";
            public const string SECURITY = "X-Garvovex-Security";
            public const string TRACE = "X-Garvovex-Trace";
            public const string CAPABILITIES = "X-Garvovex-Capabilities";
            public const string REQUEST_SEQ_ID = "X-Garvovex-RequestSeqId";
            public const string COMMAND_SIGNATURE = "X-Garvovex-CommandSignature";
            public const string ORIGINATOR_CONTEXT_ID = "X-Garvovex-OriginatorContextId";
        }

        /// <summary>Keys of the X-Garvovex-Security header.</summary>
        public static class SecurityParameter
        {
            public const string OS = "OS";
            public const string DEVICE = "Device";
            public const string BROWSER = "Browser";
            public const string SECURE_REQUEST = "SecureRequest";
            public const string IPADDR = "IP";
            public const string CONTEXT = "Context";
            public const string LICENSE_CONTEXT = "LicenseContext";
        }

        /// <summary>Splits "Key=Value; Key2=Value2" into its pairs (keys case-insensitive).</summary>
        private static Dictionary<string, string> ParsePairs(string headerValue)
        {
            var pairs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var part in (headerValue ?? string.Empty).Split(';'))
            {
                var separator = part.IndexOf('=');
                if (separator > 0)
                {
                    pairs[part.Substring(0, separator).Trim()] = part.Substring(separator + 1).Trim();
                }
            }
            return pairs;
        }

        /// <summary>"UserDirectory=X; UserId=Y": true when both are there.</summary>
        public static bool ParseUserHeaderValue(string headerValue, out string userId, out string userDirectory)
        {
            var pairs = ParsePairs(headerValue);
            pairs.TryGetValue("UserId", out userId);
            pairs.TryGetValue("UserDirectory", out userDirectory);
            return !string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(userDirectory);
        }

        /// <summary>"ProxyId=guid; ProxyPrefix=prefix" (or the bare guid): true when the id is a guid.</summary>
        public static bool ParseProxyHeaderValue(string headerValue, out Guid proxyId, out string proxyPrefix)
        {
            return ParseProxyHeaderValue(headerValue, out proxyId, out proxyPrefix, out _);
        }

        public static bool ParseProxyHeaderValue(string headerValue, out Guid proxyId, out string proxyPrefix, out ProxyRouteType routeType)
        {
            var pairs = ParsePairs(headerValue);
            routeType = pairs.TryGetValue("RouteType", out var route) && Enum.TryParse(route, true, out ProxyRouteType parsed) ? parsed : ProxyRouteType.Default;
            pairs.TryGetValue("ProxyPrefix", out proxyPrefix);
            proxyPrefix = proxyPrefix ?? string.Empty;
            return Guid.TryParse(pairs.TryGetValue("ProxyId", out var id) ? id : (headerValue ?? string.Empty).Split(';')[0].Trim(), out proxyId);
        }

        public static string GenerateCapabilitiesHeaderValue(IEnumerable<string> capabilities)
        {
            return string.Join(";", capabilities ?? Enumerable.Empty<string>());
        }

        public static IEnumerable<string> ParseCapabilitiesHeaderValue(string headerValue)
        {
            return (headerValue ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).Where(c => c.Length > 0).ToList();
        }

        public static string GenerateContentDispositionValue(string fileName)
        {
            return "attachment; filename=\"" + (fileName ?? string.Empty).Replace("\"", string.Empty) + "\"; filename*=UTF-8''" + Uri.EscapeDataString(fileName ?? string.Empty);
        }

        /// <summary>Makes a value safe inside a header parameter (no ';', '=' or spaces).</summary>
        public static string EncodeString(string value)
        {
            return value == null ? null : Uri.EscapeDataString(value);
        }

        public static string DecodeString(string value)
        {
            return value == null ? null : Uri.UnescapeDataString(value);
        }
    }
}

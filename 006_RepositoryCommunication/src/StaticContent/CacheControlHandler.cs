/*
 * Sets HTTP caching headers on a response and decides whether the resource must be sent again or
 * the client's cached copy is still current. The public ResourceModified turns the last-modified
 * time into an ETag. The private overload writes ETag, Last-Modified, Cache-Control and Expires
 * for the chosen policy, taking the max age from the node configuration. It then compares the
 * request's If-None-Match or, failing that, If-Modified-Since. The headers are written before the
 * comparison, so they are present whether the result is true (send content) or false (not
 * modified).
 */
using System;
using System.Globalization;
using System.Net;
using System.Runtime.CompilerServices;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Core;
using Repository.Domain.Model;

namespace Repository.Communication.StaticContent
{
    internal class CacheControlHandler : ICacheControlHandler
    {
        private readonly INodeConfig _nodeConfig;

        public CacheControlHandler(INodeConfig nodeConfig)
        {
            _nodeConfig = nodeConfig;
        }

        public bool ResourceModified(
            DateTime lastMod,
            IHttpListenerRequestWrapper httpRequest,
            IHttpListenerResponseWrapper httpResponse,
            CachePolicyEnum cachePolicy)
        {
            var eTag = CreateEtag(lastMod);
            return ResourceModified(eTag, lastMod, httpResponse, httpRequest, cachePolicy);
        }
        /// <summary>
        /// The ETag is the tick count written as invariant digits, so one second after
        /// DateTime.MinValue gives "10000000"; equal timestamps always give equal tags.
        /// </summary>
        public static string CreateEtag(DateTime lastMod)
        {
            return lastMod.Ticks.ToString(CultureInfo.InvariantCulture);
        }

        private bool ResourceModified(string eTag, DateTime lastMod, IHttpListenerResponseWrapper httpResponse, IHttpListenerRequestWrapper httpRequest, CachePolicyEnum cachePolicy)
        {
            httpResponse.Headers[HttpResponseHeader.ETag] = eTag;
            httpResponse.Headers[HttpResponseHeader.LastModified] = lastMod.ToString("r", CultureInfo.InvariantCulture);
            // Max age in seconds. It is used only by Normal and PrivateNormal. The other policies
            // send max-age=0 or no-store together with an Expires in the past.
            var maxAge = _nodeConfig.AppConfig.CacheControlMaxAge.Value;
            // A policy value not listed here leaves Cache-Control and Expires unset, while ETag
            // and Last-Modified are already written.
            switch (cachePolicy)
            {
                case CachePolicyEnum.Normal:
                    httpResponse.Headers[HttpResponseHeader.CacheControl] = Format.AsInvariant($"public, max-age={maxAge}");
                    // Expires is the current UTC time plus the max age, so a max age of 3600 gives
                    // an expiry one hour from now, matching the max-age directive.
                    httpResponse.Headers[HttpResponseHeader.Expires] = DateTime.UtcNow.AddSeconds(maxAge).ToString("r", CultureInfo.InvariantCulture);
                    break;
                case CachePolicyEnum.MustRevalidate:
                    httpResponse.Headers[HttpResponseHeader.CacheControl] = "public, must-revalidate, max-age=0";
                    // DateTime.MinValue formats as a date far in the past, so caches that only
                    // read Expires treat the response as already stale.
                    httpResponse.Headers[HttpResponseHeader.Expires] = DateTime.MinValue.ToString("r", CultureInfo.InvariantCulture);
                    break;
                case CachePolicyEnum.PrivateNormal:
                    httpResponse.Headers[HttpResponseHeader.CacheControl] = Format.AsInvariant($"private, max-age={maxAge}");
                    httpResponse.Headers[HttpResponseHeader.Expires] = DateTime.UtcNow.AddSeconds(maxAge).ToString("r", CultureInfo.InvariantCulture);
                    break;
                case CachePolicyEnum.PrivateMustRevalidate:
                    httpResponse.Headers[HttpResponseHeader.CacheControl] = "private, must-revalidate, max-age=0";
                    httpResponse.Headers[HttpResponseHeader.Expires] = DateTime.MinValue.ToString("r", CultureInfo.InvariantCulture); 
                    break;
                case CachePolicyEnum.NoStore:
                    httpResponse.Headers[HttpResponseHeader.CacheControl] = "no-store";
                    httpResponse.Headers[HttpResponseHeader.Expires] = DateTime.MinValue.ToString("r", CultureInfo.InvariantCulture);
                    break;
            }
            // If-None-Match takes precedence: when the header is present, If-Modified-Since is
            // never consulted, and the header value must equal the tick string exactly for the
            // result to be false.
            var existingTag = httpRequest.Headers["If-None-Match"];
            if (existingTag != null)
                return !existingTag.Equals(eTag.Trim(new[] { '"' }));
            var dateTime = new DateTime();
            // A missing or unparsable If-Modified-Since counts as modified. Otherwise lastMod is
            // cut to whole seconds, because HTTP dates carry no fractions, and compared with the
            // client date in UTC. For example, lastMod 12:00:05.7 becomes 12:00:05, so a client
            // date of 12:00:05 returns false while 12:00:04 returns true.
            return !DateTime.TryParse(httpRequest.Headers["If-Modified-Since"], CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime) || (dateTime.ToUniversalTime() < lastMod.AddTicks(-lastMod.Ticks % 10000000L));
        }
    }
}

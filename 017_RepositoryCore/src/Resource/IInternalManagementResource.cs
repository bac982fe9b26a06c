/*
 * Declares non-public REST endpoints (Public = false) for runtime administration of tracing,
 * communication recording, the API log context and caches. Each feature pairs a GET that reports
 * current state with POST or DELETE calls that change it. The trace calls that check or change
 * state take a facility name as a query value. The cache calls come in two scopes: all caches on
 * /cache, or one cache on /cache/{cacheType}.
 */
using Repository.WebSocketServer;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface IInternalManagementResource
    {
        [RESTMethod(ID = "49ac149a-ed26-49dc-8e53-66ad1c238004", Method = HTTPMethod.GET, URITemplate = "/trace/facility", Public = false)]
        List<string> GetTraceFacilities();

        /// <summary>
        /// The facility is read from the query string rather than the path, so names with reserved
        /// characters must be URL-encoded.
        /// </summary>
        [RESTMethod(ID = "73b17a50-4d98-4990-96b7-26adf09fe052", Method = HTTPMethod.GET, URITemplate = "/trace?facility={facility}", Public = false)]
        bool TraceIsActive(string facility);

        /// <summary>
        /// Activation and deactivation are bodiless POSTs; the facility query value is their only
        /// input.
        /// </summary>
        [RESTMethod(ID = "30c6f46c-03ba-485e-8e8b-e9b1346a6629", Method = HTTPMethod.POST, URITemplate = "/trace/activate?facility={facility}", Public = false)]
        void ActivateTrace(string facility);

        [RESTMethod(ID = "74fec521-4515-4c21-bfcb-cfad60bd31a2", Method = HTTPMethod.POST, URITemplate = "/trace/deactivate?facility={facility}", Public = false)]
        void DeactivateTrace(string facility);

        [RESTMethod(ID = "2ffc8163-f25b-4dbf-8a05-d0f30f9d8792", Method = HTTPMethod.POST, URITemplate = "/entitycache/reload", Public = false)]
        void ReloadEntityCache();

        [RESTMethod(ID = "29197780-1ca1-43bc-b644-5bf1725877e0", Method = HTTPMethod.GET, URITemplate = "/record", Public = false)]
        RecordingConfiguration GetCommunicationRecording();

        /// <summary>
        /// Both query values default to null, so a client may omit either; the lowercase query keys
        /// filepath and filenametemplate bind to these parameters.
        /// </summary>
        [RESTMethod(ID = "ddd7b57d-e66e-4497-97c4-09d3cca52f3e", Method = HTTPMethod.POST, URITemplate = "/record/enable?filepath={filePath}&filenametemplate={fileNameTemplate}", Public = false)]
        void EnableCommunicationRecording(string filePath = null, string fileNameTemplate = null);

        [RESTMethod(ID = "30c69704-3e05-4208-b97e-304ecd332ee5", Method = HTTPMethod.POST, URITemplate = "/record/disable", Public = false)]
        void DisableCommunicationRecording();

        /// <summary>
        /// The GET returns the flag; the two POST routes below turn it on or off.
        /// </summary>
        [RESTMethod(ID = "51400dfd-84d4-4c4a-88fc-d848dd2a52c9", Method = HTTPMethod.GET, URITemplate = "/apilogcontext", Public = false)]
        bool ApiLogContextIsEnabled();

        [RESTMethod(ID = "157fa7a3-5112-480a-bd50-bdb78fd264b6", Method = HTTPMethod.POST, URITemplate = "/apilogcontext/enable", Public = false)]
        void EnableApiLogContext();

        [RESTMethod(ID = "511935e9-44fe-435d-b768-192cabe1ee28", Method = HTTPMethod.POST, URITemplate = "/apilogcontext/disable", Public = false)]
        void DisableApiLogContext();

        /// <summary>
        /// Returns info for every cache type at once, keyed by CacheType.
        /// </summary>
        [RESTMethod(ID = "e9d8f2ca-1867-4be4-b04d-be7dd8a6bd79", Method = HTTPMethod.GET, URITemplate = "/cache", Public = false)]
        Dictionary<CacheType, CacheInfo> GetCacheInfos();

        /// <summary>
        /// Shares the /cache route with GetCacheInfos; only the HTTP method (DELETE instead of GET)
        /// selects invalidation over reading.
        /// </summary>
        [RESTMethod(ID = "d096bef9-0661-4427-9824-99ff1cd81a8b", Method = HTTPMethod.DELETE, URITemplate = "/cache", Public = false)]
        void InvalidateCaches();

        [RESTMethod(ID = "194e84a8-6fe4-4cd4-9c7e-ec610faa3647", Method = HTTPMethod.GET, URITemplate = "/cache/{cacheType}", Public = false)]
        CacheInfo GetCacheInfo(CacheType cacheType);

        /// <summary>
        /// Same route as GetCacheInfo; DELETE invalidates only the cache named by the path segment,
        /// not all of them.
        /// </summary>
        [RESTMethod(ID = "ad3855d5-a58b-4bc7-9cf7-1c2cc1aa00c3", Method = HTTPMethod.DELETE, URITemplate = "/cache/{cacheType}", Public = false)]
        void InvalidateCache(CacheType cacheType);
    }
}

/*
 * Declares one REST operation, a DELETE on the resource's base path (empty template) that
 * invalidates the cache.
 */
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    public interface ICacheResource
    {
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "", Public = true, ID = "d9dc4f15-6551-4157-b723-53d2ac52a512")]
        void InvalidateCache();
    }
}

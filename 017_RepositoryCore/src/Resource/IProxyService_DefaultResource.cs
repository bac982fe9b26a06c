/*
 * Declares one GET route on /proxyservice that returns a single ProxyService; the listentries
 * query value binds to listEntries, which defaults to true.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IProxyService_DefaultResource
    {
        #region GET DEFAULT
        [RESTMethod(URITemplate = "/proxyservice?listentries={listEntries}", ID = "2f1e28db-ac0d-db45-2558-3d5e104bf606", Method = HTTPMethod.GET, Public = true)]
        ProxyService GetDefault(bool listEntries = true);
        #endregion
    }
}

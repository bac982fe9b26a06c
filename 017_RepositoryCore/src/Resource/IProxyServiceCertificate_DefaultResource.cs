/*
 * Declares one GET route on /proxyservicecertificate that returns a single certificate; the
 * listentries query value binds to listEntries, which defaults to true.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IProxyServiceCertificate_DefaultResource
    {
        #region GET DEFAULT
        [RESTMethod(URITemplate = "/proxyservicecertificate?listentries={listEntries}", ID = "c316f4c5-14fc-dd85-6281-cb3eafbc7992", Method = HTTPMethod.GET, Public = true)]
        ProxyServiceCertificate GetDefault(bool listEntries = true);
        #endregion
    }
}

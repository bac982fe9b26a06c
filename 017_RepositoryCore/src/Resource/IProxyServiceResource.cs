/*
 * Declares a single parameterless GET route on /local that returns one ProxyService.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IProxyServiceResource
    {
        #region GET LOCAL
        [RESTMethod(URITemplate = "/local", ID = "c35c3c14-f34b-4b3b-809e-86008a35362e", Method = HTTPMethod.GET, Public = true)]
        ProxyService GetLocal();
        #endregion
    }
}

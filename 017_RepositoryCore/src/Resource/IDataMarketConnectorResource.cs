/*
 * Declares the non-public REST endpoint that returns the DataMarket connector settings through a
 * GET on the settings path.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IDataMarketConnectorResource
    {
        #region connector
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/settings", Public = false,
            ID = "151046f0-f15a-46ff-9e48-7770c1e9f81d")]
        DataMarketConnectorSettings Get();
        #endregion
    }
}

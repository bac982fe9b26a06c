using System;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Failover operations
    /// </summary>
    public interface IFailoverResource
    {
        /// <summary>
        /// Failover to server node configuration
        /// </summary>
        /// <param name="serverNodeConfigurationID">Server node configuration id</param>
        [RESTMethod(Method = HTTPMethod.POST,
            URITemplate = "/tonode/{serverNodeConfigurationID}", Public = true,
            ID = "4b3a5011-8794-4631-ba7f-fceba349843f")]
        void FailoverTo(Guid serverNodeConfigurationID);
    }
}

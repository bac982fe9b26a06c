/*
 * Exposes one public GET endpoint at the resource's root route (empty URI template) that returns
 * health as a string.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.WebSocketServer;

namespace Repository.Core.Resource
{
    public interface IHealthCheckResource
    {
        [RESTMethod(ID = "fc4d3600-5bce-40fd-ba76-3dee134a2b96", Method = HTTPMethod.GET, URITemplate = "", Public = true)]
        string GetHealth();
    }
}

/*
 * Declares one public GET endpoint that returns a ServerNodeHeartbeat; the listentries query value
 * binds to listEntries, whose C# default is true.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface IServerNodeHeartbeat_DefaultResource
  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servernodeheartbeat?listentries={listEntries}", Public = true, ID = "a76bda84-24ef-169b-6771-4dcc6bef5415")]
    ServerNodeHeartbeat GetDefault(bool listEntries = true);
  }
}

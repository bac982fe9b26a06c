using Repository.Domain.Exceptions;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  /// <summary> Resource interface to manage liveness REST API. </summary>
  public interface IPingResource
  {
    /// <summary> Check REST liveness. </summary>
    [RESTMethod(HTTPMethod.GET, "/ping", Public = true, ID = "6c698e43-2a37-4ecc-8461-a937b251720c")]
    string Ping();
  }

}

/*
 * Declares a GET returning one ServiceStatus, with listEntries bound from the listentries query
 * key and defaulting to true in C#.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface IServiceStatus_DefaultResource
  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servicestatus?listentries={listEntries}", Public = true, ID = "51a4d788-2e30-28ed-51e7-2f622a9c92d2")]
    ServiceStatus GetDefault(bool listEntries = true);
  }
}

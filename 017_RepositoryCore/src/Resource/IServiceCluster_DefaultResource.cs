/*
 * Declares a GET returning a ServiceCluster whose path and verb equal the condensed list route in
 * IServiceCluster_CrudResource; only the listentries query key differs.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface IServiceCluster_DefaultResource
  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servicecluster?listentries={listEntries}", Public = true, ID = "5216c440-7858-2a3d-8b2e-ecb0f64ef36b")]
    ServiceCluster GetDefault(bool listEntries = true);
  }
}

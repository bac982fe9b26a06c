/*
 * Declares one GET at /encryption returning ServiceClusterSettingsEncryption; it is the only shown
 * endpoint whose Public flag is false.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface IServiceClusterResource
  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/encryption", Public = false, ID = "cd867ecb-bece-4aee-a166-dece3cdd7aa0")]
    ServiceClusterSettingsEncryption GetEncryption();
  }
}

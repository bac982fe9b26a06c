/*
 * Declares a single public GET that takes no parameters and returns the repository's service state
 * as a RepositoryServiceState.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface IServiceStateResource
  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "", Public = true, ID = "5af9aa01-ab30-4480-ae50-df95ebabe67f")]
    RepositoryServiceState GetServiceState();
  }
}

/*
 * Declares a GET returning a ServerNodeRole; its path and verb match GetAllAsCondensed in
 * IServerNodeRole_CrudResource, and only the query keys differ.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
  public interface IServerNodeRole_DefaultResource
  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servernoderole?listentries={listEntries}", Public = true, ID = "3ae1b9e9-8af1-39b2-f757-97c05489028a")]
    ServerNodeRole GetDefault(bool listEntries = true);
  }
}

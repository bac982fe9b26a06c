/*
 * Declares read-only REST routes for ServerNodeRole records: fetch by Guid, list in condensed or
 * full form, count, and preview privileges, with no add, update or delete route. The literal count
 * and full segments sit in the same path position as {id} in /servernoderole/{id}.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
  public interface IServerNodeRole_CrudResource
  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servernoderole/{id}?privileges={appendPrivileges}", Public = true, ID = "0a7688ae-94c5-48dc-7fd1-afbef6f39061")]
    ServerNodeRole Get(Guid id, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servernoderole?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "1bca43ec-d8c4-2d12-29a3-83778c16cc89")]
    List<ServerNodeRole> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servernoderole/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "ddee91dd-8002-4983-665c-1555163df269")]
    List<ServerNodeRole> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servernoderole/count?filter={filter}", Public = true, ID = "b10fe6a7-1743-24f6-a52a-55061c3830d4")]
    int GetCount(string filter = null);

    /// <summary>
    /// POST rather than GET because the role travels in the request body; the privilegesFilter
    /// default of 4294967295 is above int.MaxValue of 2147483647, so only a long holds it.
    /// </summary>
    [RESTMethod(BodyParameter = "item", Method = HTTPMethod.POST, URITemplate = "/servernoderole/previewprivileges?privilegesFilter={privilegesFilter}", Public = true, ID = "ca43b516-3bf1-b3a7-90db-03ab48ff7ed0")]
    List<string> PreviewPrivileges(ServerNodeRole item, long privilegesFilter = 4294967295);
  }
}

/*
 * Declares read-only REST routes for ServiceStatus records: get by Guid, condensed and full lists,
 * a count, and a privilege preview. Every GET takes its arguments from the path and query; only
 * PreviewPrivileges carries a body.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
  public interface IServiceStatus_CrudResource
  {
    /// <summary>
    /// appendPrivileges is read from the privileges query key and defaults to false.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servicestatus/{id}?privileges={appendPrivileges}", Public = true, ID = "227cd7f5-ed79-913d-c78c-2b45d04db04b")]
    ServiceStatus Get(Guid id, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servicestatus?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "8c9dc18d-4de3-5d8c-8830-5eadf9b6fb9e")]
    List<ServiceStatus> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servicestatus/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "3b93285c-8c5f-9f02-bda2-b2c7ab771fea")]
    List<ServiceStatus> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servicestatus/count?filter={filter}", Public = true, ID = "0c94ed96-67f8-0684-22b0-d3462ed22a00")]
    int GetCount(string filter = null);

    /// <summary>
    /// The status is posted as body item; privilegesFilter is a long, which its default 4294967295,
    /// above int.MaxValue, needs.
    /// </summary>
    [RESTMethod(BodyParameter = "item", Method = HTTPMethod.POST, URITemplate = "/servicestatus/previewprivileges?privilegesFilter={privilegesFilter}", Public = true, ID = "4d9732af-7142-c9a7-244b-9d0d63950770")]
    List<string> PreviewPrivileges(ServiceStatus item, long privilegesFilter = 4294967295);
  }
}

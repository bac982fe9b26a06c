/*
 * Declares the full create, read, update and delete REST surface for ServiceCluster records. Reads
 * follow the other CRUD resources, while writes post or put the cluster as the request body named
 * by BodyParameter. The /servicecluster/{id} path serves GET, PUT and DELETE, told apart by verb,
 * and POST /servicecluster shares its path with the GET list route.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
  public interface IServiceCluster_CrudResource
  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servicecluster/{id}?privileges={appendPrivileges}", Public = true, ID = "6b54475b-6c97-0bde-3da0-6756271baee0")]
    ServiceCluster Get(Guid id, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servicecluster?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "57f64c74-3249-802b-bff5-b94912412d0c")]
    List<ServiceCluster> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servicecluster/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "14e1631c-97d3-439b-0343-b045c2a827d3")]
    List<ServiceCluster> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/servicecluster/count?filter={filter}", Public = true, ID = "eba7ecfb-6deb-dbc0-2361-8866271d4e77")]
    int GetCount(string filter = null);

    [RESTMethod(BodyParameter = "item", Method = HTTPMethod.POST, URITemplate = "/servicecluster?privileges={appendPrivileges}", Public = true, ID = "88106fb7-454b-4a53-fb24-739edad50dcc")]
    ServiceCluster Add(ServiceCluster item, bool appendPrivileges = false);

    /// <summary>
    /// Takes a list body named items and returns a List&lt;ServiceCluster&gt;.
    /// </summary>
    [RESTMethod(BodyParameter = "items", Method = HTTPMethod.POST, URITemplate = "/servicecluster/many?privileges={appendPrivileges}", Public = true, ID = "e19dbbf7-7811-6094-3e59-e459f3a397d3")]
    List<ServiceCluster> AddMany(List<ServiceCluster> items, bool appendPrivileges = false);

    /// <summary>
    /// Returns a bool for the posted cluster and reads no query values, unlike PreviewPrivileges.
    /// </summary>
    [RESTMethod(BodyParameter = "item", Method = HTTPMethod.POST, URITemplate = "/servicecluster/previewcreateprivilege", Public = true, ID = "23cfee40-d89d-78d1-c0da-f2597c57711f")]
    bool PreviewCreatePrivilege(ServiceCluster item);

    /// <summary>
    /// The default 4294967295 exceeds int.MaxValue, so the parameter is a long.
    /// </summary>
    [RESTMethod(BodyParameter = "item", Method = HTTPMethod.POST, URITemplate = "/servicecluster/previewprivileges?privilegesFilter={privilegesFilter}", Public = true, ID = "df92b1be-d745-ade0-27fd-46d1be8299d3")]
    List<string> PreviewPrivileges(ServiceCluster item, long privilegesFilter = 4294967295);

    /// <summary>
    /// The id comes from the path and the cluster from the body; CanPartialUpdate is set here and
    /// on no other shown route.
    /// </summary>
    [RESTMethod(BodyParameter = "item", CanPartialUpdate = true, Method = HTTPMethod.PUT, URITemplate = "/servicecluster/{id}?privileges={appendPrivileges}", Public = true, ID = "51365314-9e99-3e28-e9d3-8fdc182bd010")]
    ServiceCluster Update(ServiceCluster item, Guid id, bool appendPrivileges = false);

    /// <summary>
    /// DELETE reads no privileges flag and returns nothing.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/servicecluster/{id}", Public = true, ID = "e51491a5-2dd7-9891-4633-8fb5a847e117")]
    void Delete(Guid id);
  }
}

/*
 * Declares the selection and table REST routes for ServerNodeHeartbeat records. Each RESTMethod
 * attribute binds an HTTP verb and a URI template to its method, and each {placeholder} in a
 * template carries the name of the method parameter it fills. Most routes take the selection's
 * Guid in the /selection/{id} path; CreateTable and CreateSelectionByType do not.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
  public interface IServerNodeHeartbeat_SelectionTableResource
  {
    /// <summary>
    /// Query keys and parameter names need not match: orderby fills orderBy and privileges fills
    /// appendPrivileges.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servernodeheartbeat?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "09548795-346e-b522-80f6-6bb1068479d9")]
    List<ServerNodeHeartbeat> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    /// <summary>
    /// Same arguments and result type as the condensed call; only the extra /full path segment
    /// tells the two routes apart.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servernodeheartbeat/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "e2605e3c-c039-376e-4ad9-9c6e1304db52")]
    List<ServerNodeHeartbeat> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servernodeheartbeat/count?filter={filter}", Public = true, ID = "56c67509-5546-5c3c-88d2-5bd7cf61652e")]
    int GetCountBySelection(Guid id, string filter = null);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servernodeheartbeat/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "2365a33e-2d54-2c58-e592-4027e91bfd1a")]
    SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

    /// <summary>
    /// The TableDefinition arrives as the request body named by BodyParameter, while paging and
    /// sorting come from the query, with skip and take defaulting to 0.
    /// </summary>
    [RESTMethod(BodyParameter = "tableDefinition", Method = HTTPMethod.POST, URITemplate = "/servernodeheartbeat/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true, ID = "f8fc4e72-274c-d59a-26fa-603dbeddddac")]
    Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// Same as CreateTable but scoped by the selection id in the path; the body parameter comes
    /// first in the C# signature even though id comes first in the URI.
    /// </summary>
    [RESTMethod(BodyParameter = "tableDefinition", Method = HTTPMethod.POST, URITemplate = "/selection/{id}/servernodeheartbeat/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true, ID = "1d417480-b056-24e5-8260-8aa485c7d4f4")]
    Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/servernodeheartbeat?filter={filter}", Public = true, ID = "84b561e0-b658-280e-ad20-32b03b7a755c")]
    Selection CreateSelectionByType(string filter = null);
  }
}

/*
 * Declares the selection-scoped REST routes for ServiceCluster records, covering reads, counts,
 * table builds and selection creation. It adds two writes absent from the sibling selection
 * resources shown here: replacing data through a synthetic entity and deleting by selection. Each
 * write reuses the path of a read and differs from it by verb.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
  public interface IServiceCluster_SelectionTableResource
  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servicecluster?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "83559516-eb8f-e94a-887c-e9be93c0c0a7")]
    List<ServiceCluster> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servicecluster/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "2a842918-758e-0395-c308-6ba86ebca441")]
    List<ServiceCluster> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servicecluster/count?filter={filter}", Public = true, ID = "ed6075c0-e63f-06b0-0d04-2c7883794d4d")]
    int GetCountBySelection(Guid id, string filter = null);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servicecluster/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "a3782765-9918-56c0-2417-eb84a280ad11")]
    SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

    /// <summary>
    /// Has no selection id; skip, take and sortColumn arrive as query values with defaults 0, 0 and
    /// null.
    /// </summary>
    [RESTMethod(BodyParameter = "tableDefinition", Method = HTTPMethod.POST, URITemplate = "/servicecluster/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true, ID = "bbe2df49-cae7-958c-9347-11a354fb67e4")]
    Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    [RESTMethod(BodyParameter = "tableDefinition", Method = HTTPMethod.POST, URITemplate = "/selection/{id}/servicecluster/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true, ID = "cfb18794-e3f8-6082-1d20-56e450d28936")]
    Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// Creates a Selection from the type and an optional filter; no {id} appears in this path.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/servicecluster?filter={filter}", Public = true, ID = "82d2298c-82ed-9cf3-9b1e-9eefb9750b6f")]
    Selection CreateSelectionByType(string filter = null);

    /// <summary>
    /// PUT on the same path as GetSyntheticBySelection, taking the SyntheticRootEntity as body
    /// item, the selection Guid from the path and an optional filter, and returning nothing.
    /// </summary>
    [RESTMethod(BodyParameter = "item", Method = HTTPMethod.PUT, URITemplate = "/selection/{id}/servicecluster/synthetic?filter={filter}", Public = true, ID = "bae76fe4-80c8-3525-30d2-09a1976199c0")]
    void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

    /// <summary>
    /// Shares its path with GetAllAsCondensedBySelection but uses DELETE and declares only filter
    /// in its query.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/servicecluster?filter={filter}", Public = true, ID = "2b7eda09-e7d8-736a-49a8-65dcfdf9e40a")]
    void DeleteBySelection(Guid id, string filter = null);
  }
}

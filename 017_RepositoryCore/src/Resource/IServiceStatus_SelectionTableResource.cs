/*
 * Declares the selection and table REST routes for ServiceStatus records, in the same shape as the
 * role and heartbeat selection routes. Reads are GETs under /selection/{id}/servicestatus, while
 * the three POST routes build a table or a new selection. No route here changes or deletes status
 * data.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
  public interface IServiceStatus_SelectionTableResource
  {
    /// <summary>
    /// Returns condensed records; the /full variant below takes identical arguments and differs
    /// only by path.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servicestatus?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "7f582418-b673-416a-f028-4c317cbf9607")]
    List<ServiceStatus> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servicestatus/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "0e5aabb0-b789-7c86-d2d3-e85f3857f123")]
    List<ServiceStatus> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servicestatus/count?filter={filter}", Public = true, ID = "ae4cc4cf-693c-a5d3-d5f5-dc33970abb1a")]
    int GetCountBySelection(Guid id, string filter = null);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servicestatus/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "91b68227-90fa-27a4-9a6b-0392945af0a7")]
    SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

    [RESTMethod(BodyParameter = "tableDefinition", Method = HTTPMethod.POST, URITemplate = "/servicestatus/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true, ID = "f1aec92d-42e5-a75f-48ac-f884d4272dcc")]
    Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// The TableDefinition body and the selection id combine with paging and sorting query values;
    /// sortColumn defaults to null and orderAscending to true.
    /// </summary>
    [RESTMethod(BodyParameter = "tableDefinition", Method = HTTPMethod.POST, URITemplate = "/selection/{id}/servicestatus/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true, ID = "5a189ddf-4569-e5ea-6b4f-f8f6ec88ef33")]
    Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// Needs no selection id; the result is a Selection and only a filter is read from the query.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/servicestatus?filter={filter}", Public = true, ID = "34c23160-8878-2785-4d93-154a98568014")]
    Selection CreateSelectionByType(string filter = null);
  }
}

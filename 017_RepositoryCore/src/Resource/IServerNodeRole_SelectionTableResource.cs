/*
 * Declares the selection-scoped and table-building REST routes for ServerNodeRole records, in the
 * same shape as the heartbeat selection routes with servernoderole in each path. The selection
 * Guid sits in the path as {id}, while filter, ordering and privilege flags travel as query
 * values, each filled through its placeholder.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
  public interface IServerNodeRole_SelectionTableResource
  {
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servernoderole?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "80709751-51e5-666e-6015-fc77ee63bf6c")]
    List<ServerNodeRole> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servernoderole/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "6fe2a4d7-4c2f-149d-8402-dacef18abfb9")]
    List<ServerNodeRole> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

    /// <summary>
    /// Takes only a filter, with no ordering or privilege query values.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servernoderole/count?filter={filter}", Public = true, ID = "3d204cc8-d4aa-f8b2-87c0-f8eb35c9278b")]
    int GetCountBySelection(Guid id, string filter = null);

    /// <summary>
    /// Returns a single SyntheticRootEntity for the filtered selection rather than a list of roles.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/servernoderole/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "8ca87b1c-4c4c-7852-0660-d4d82f54ffcd")]
    SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

    /// <summary>
    /// Unlike its neighbours this POST has no selection id and covers the whole servernoderole
    /// type, taking the table layout from the TableDefinition body.
    /// </summary>
    [RESTMethod(BodyParameter = "tableDefinition", Method = HTTPMethod.POST, URITemplate = "/servernoderole/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true, ID = "b916bc93-10fc-c0ac-4c7a-8fd726d335ed")]
    Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    [RESTMethod(BodyParameter = "tableDefinition", Method = HTTPMethod.POST, URITemplate = "/selection/{id}/servernoderole/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true, ID = "ce8b7a0f-6b5e-3598-c4f4-3b44e0148401")]
    Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    /// <summary>
    /// POST with no id in the path and a Selection as its result; the other /selection/{id} routes
    /// here take a selection Guid in that position.
    /// </summary>
    [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/servernoderole?filter={filter}", Public = true, ID = "4b5d8694-244d-f0ba-3f4d-bd27756d6c51")]
    Selection CreateSelectionByType(string filter = null);
  }
}

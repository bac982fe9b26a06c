/*
 * Declares REST routes that act on RepositoryService records through a selection named by the {id}
 * segment. The routes cover condensed and full lists, count, a synthetic view and its update, and
 * paged tables. Every route takes an optional filter. CreateSelectionByType is the one route that
 * creates a selection rather than using one. Both table routes post a TableDefinition with skip,
 * take, sortColumn and orderAscending.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface IRepositoryService_SelectionTableResource
    {
        #region Resources
        
        /// <summary>
        /// The selection id comes first, followed by the same query values as the CRUD list routes.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/repositoryservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "6fb99aaf-c298-8e69-d97e-a831f2874c2c")]
        List<RepositoryService> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/repositoryservice/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "1ea97b7b-9557-d41f-2d10-1b1cf157bd94")]
        List<RepositoryService> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/repositoryservice/count?filter={filter}", Public = true, ID = "b9d4d184-0529-e063-a873-5d27c82ca526")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Returns one SyntheticRootEntity; the PUT on this path sends that type back.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/repositoryservice/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "b9e48cc2-5fa2-3e86-6bda-0a4cec2a4fc7")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// This is the only table route without a selection id; skip and take default to 0.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/repositoryservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", "tableDefinition", Public = true, ID = "b10dc30f-5f3b-77b4-08a5-f11ca0e47d2f")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        [RESTMethodAttribute(HTTPMethod.POST, "/selection/{id}/repositoryservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", "tableDefinition", Public = true, ID = "071f976b-bb64-30c0-3059-aa1550eda8db")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// This POST names no sent parameter; filter is its only input, and it returns a Selection.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/selection/repositoryservice?filter={filter}", Public = true, ID = "45a218e7-6185-7c54-40cc-598285d5d7ec")]
        Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// item is the one parameter absent from the route template, and the method returns
        /// nothing.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.PUT, "/selection/{id}/repositoryservice/synthetic?filter={filter}", "item", Public = true, ID = "48636da5-cd0a-6178-e7c8-b2d76ba27aac")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        #endregion
    }
}

/*
 * Declares REST routes that act on ReloadTaskOperational records through a selection named by the
 * {id} segment: lists, count, a SyntheticRootEntity view and its update, tables and delete. Every
 * route takes an optional filter query. CreateSelectionByType is the only route here that returns
 * a Selection instead of taking a selection id. Table routes post a TableDefinition and page and
 * sort through skip, take, sortColumn and orderAscending.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface IReloadTaskOperational_SelectionTableResource
    {

        /// <summary>
        /// This mirrors the CRUD list routes, with the selection id placed ahead of the type
        /// segment.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/reloadtaskoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "f9b36230-3f25-3c72-0bea-68590cae7e9a")]
        List<ReloadTaskOperational> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/reloadtaskoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "fd444962-94bd-3663-d916-6a4bd44d1af9")]
        List<ReloadTaskOperational> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/reloadtaskoperational/count?filter={filter}", Public = true, ID = "93d7a1a2-8c3c-e11e-ec10-e64dfd776e82")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Returns one SyntheticRootEntity rather than a list; the PUT on the same path sends such
        /// an entity back.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/reloadtaskoperational/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "0e559e30-3088-f471-89cc-ef1d2133d043")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// This is the only table route without the /selection/{id} prefix, so it takes no
        /// selection id; skip and take default to 0.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/reloadtaskoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", "tableDefinition", Public = true, ID = "6e5f010a-9de6-8eba-2b44-8c2797f60d78")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        [RESTMethodAttribute(HTTPMethod.POST, "/selection/{id}/reloadtaskoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", "tableDefinition", Public = true, ID = "f8817e9b-d9f5-1b88-3667-9da8a3711604")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// This POST names no sent parameter; the optional filter is its only input.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/selection/reloadtaskoperational?filter={filter}", Public = true, ID = "3bc50e0f-c78e-7212-8f84-7dca1d2076b7")]
        Selection CreateSelectionByType(string filter = null);




        /// <summary>
        /// item is the one parameter absent from the template, named by the "item" argument, and
        /// the method returns nothing.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.PUT, "/selection/{id}/reloadtaskoperational/synthetic?filter={filter}", "item", Public = true, ID = "124cad80-cb19-a9f8-6dab-781ccbb8362b")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);



        /// <summary>
        /// Returns void, so the caller gets no count of what was removed.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.DELETE, "/selection/{id}/reloadtaskoperational?filter={filter}", Public = true, ID = "ff3e2da2-655b-f0e7-8f84-6a31f0e6a02d")]
        void DeleteBySelection(Guid id, string filter = null);

    }
}

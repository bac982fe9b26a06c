/*
 * Declares selection-scoped AppSeedInfo routes: condensed and full lists, a count, a synthetic
 * view, paged tables and creating a selection from a filter. Every route except CreateTable and
 * CreateSelectionByType puts the selection id in its /selection/{id} path. Unlike the app object
 * counterpart, nothing here writes back a synthetic view or deletes through a selection.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    using System;
    using System.Collections.Generic;

    public interface IAppSeedInfo_SelectionTableResource
    {
        [RESTMethod(URITemplate = "/selection/{id}/appseedinfo?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "d201638f-2a49-8c44-7b7f-262e0f842d42", Method = HTTPMethod.GET, Public = true)]
        List<AppSeedInfo> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/selection/{id}/appseedinfo/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "b03cb19f-e3fb-86cf-dc99-faa349292051", Method = HTTPMethod.GET, Public = true)]
        List<AppSeedInfo> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/selection/{id}/appseedinfo/count?filter={filter}", ID = "14412a79-ba44-5311-51bd-0431ae200018", Method = HTTPMethod.GET, Public = true)]
        int GetCountBySelection(Guid id, string filter = null);
        /// <summary>
        /// A GET only; no PUT on this synthetic path is declared here.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/appseedinfo/synthetic?filter={filter}&privileges={appendPrivileges}", ID = "4d3eda07-8c87-f811-24a1-c378cd159506", Method = HTTPMethod.GET, Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        /// <summary>
        /// The table definition is the POST body, and paging and sorting come from the query; the
        /// path carries no selection id, unlike CreateTableBySelection.
        /// </summary>
        [RESTMethod(URITemplate = "/appseedinfo/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", ID = "6895442e-8491-7fad-5e77-2deb38a5d27b", BodyParameter = "tableDefinition", Method = HTTPMethod.POST, Public = true)]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        [RESTMethod(URITemplate = "/selection/{id}/appseedinfo/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", ID = "7a31cf97-774a-9b9d-ec6e-cf411f512bc1", BodyParameter = "tableDefinition", Method = HTTPMethod.POST, Public = true)]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        /// <summary>
        /// A bodyless POST that returns a Selection built from the filter over AppSeedInfo.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/appseedinfo?filter={filter}", ID = "5aec9c1e-8191-545a-f6ce-8dd150bd3911", Method = HTTPMethod.POST, Public = true)]
        Selection CreateSelectionByType(string filter = null);
    }
}

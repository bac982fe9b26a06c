/*
 * Declares the selection-scoped and tabular REST routes for proxy services. Routes under
 * /selection/{id}/proxyservice take the selection Guid as id and offer condensed, full, count and
 * synthetic reads, plus a PATCH that writes a synthetic entity back. CreateSelectionByType POSTs a
 * filter to /selection/proxyservice and returns a Selection. The two table routes POST a
 * TableDefinition body and read paging and sort values from the query. No delete route is declared
 * here.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IProxyService_SelectionTableResource
    {
        #region GET ALL AS CONDENSED BY SELECTION
        [RESTMethod(URITemplate = "/selection/{id}/proxyservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "090ebdff-d392-886c-61ec-8382f3e29414", Method = HTTPMethod.GET, Public = true)]
        List<ProxyService> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET ALL BY SELECTION
        /// <summary>
        /// The /full suffix is all that separates this route from the condensed one, which has the
        /// same query values.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/proxyservice/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "1d0a24c4-990f-a408-2e0e-8e7bf3a15db6", Method = HTTPMethod.GET, Public = true)]
        List<ProxyService> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET COUNT BY SELECTION
        [RESTMethod(URITemplate = "/selection/{id}/proxyservice/count?filter={filter}", ID = "c2b04265-966e-a402-cc26-e7bcfa27c440", Method = HTTPMethod.GET, Public = true)]
        int GetCountBySelection(Guid id, string filter = null);
        #endregion

        #region GET SYNTHETIC BY SELECTION
        /// <summary>
        /// UpdateSelectionBySynthetic uses this same path with PATCH and takes no privileges query.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/proxyservice/synthetic?filter={filter}&privileges={appendPrivileges}", ID = "d3cb75a0-c462-6660-e896-69bb1870ce5c", Method = HTTPMethod.GET, Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        #endregion

        #region CREATE TABLE
        /// <summary>
        /// This route has no selection id and sits under /proxyservice/table; skip and take default
        /// to 0, sortColumn to null and orderAscending to true.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", ID = "8c9e85fc-1976-72bd-4a5f-1bed03774153", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", Public = true)]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        #endregion

        #region CREATE TABLE BY SELECTION
        /// <summary>
        /// Takes the same query values as CreateTable, plus the selection Guid from the path; the
        /// table definition is the request body.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/proxyservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", ID = "a156c79b-bc99-c246-9fd3-2bdf6a590275", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", Public = true)]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        #endregion

        #region STORE SELECTION
        /// <summary>
        /// A POST with no body parameter, so the optional filter is its only input.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/proxyservice?filter={filter}", ID = "0aaaae7b-acec-c9b8-addf-ea79baa88a2c", Method = HTTPMethod.POST, Public = true)]
        Selection CreateSelectionByType(string filter = null);
        #endregion

        #region UPDATE SELECTION BY SYNTHETIC
        [RESTMethod(URITemplate = "/selection/{id}/proxyservice/synthetic?filter={filter}", ID = "b4f5a4c7-db3a-f2d4-3b0f-0424d3cf4bfb", Method = HTTPMethod.PATCH, BodyParameter = "item", Public = true)]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
        #endregion
    }
}

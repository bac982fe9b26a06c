/*
 * Declares the selection-scoped and tabular REST routes for printing services. Most routes take a
 * selection Guid as id under /selection/{id}/printingservice and offer condensed, full, count and
 * synthetic reads. A PATCH writes a synthetic entity back to the same selection path.
 * CreateSelectionByType POSTs only a filter to /selection/printingservice and returns a Selection.
 * The two table routes POST a TableDefinition body and read paging and sort values from the query.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IPrintingService_SelectionTableResource
    {
        #region GET ALL AS CONDENSED BY SELECTION
        /// <summary>
        /// The orderby and privileges query keys bind to orderBy and appendPrivileges; the key on
        /// the wire and the C# name differ only in case or wording.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/printingservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "d0ad681e-cae8-40ec-ffc1-c3d7a7323d84", Method = HTTPMethod.GET, Public = true)]
        List<PrintingService> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET ALL BY SELECTION
        /// <summary>
        /// The /full suffix is all that separates this route from the condensed one, which has the
        /// same query values.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/printingservice/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "25f6a49b-56f8-1938-ea92-4c12b794fedd", Method = HTTPMethod.GET, Public = true)]
        List<PrintingService> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET COUNT BY SELECTION
        [RESTMethod(URITemplate = "/selection/{id}/printingservice/count?filter={filter}", ID = "f3eb2fa7-e43e-c166-4ca4-6f655b7fa49b", Method = HTTPMethod.GET, Public = true)]
        int GetCountBySelection(Guid id, string filter = null);
        #endregion

        #region GET SYNTHETIC BY SELECTION
        /// <summary>
        /// UpdateSelectionBySynthetic uses this same path with PATCH, taking a SyntheticRootEntity
        /// body and returning nothing.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/printingservice/synthetic?filter={filter}&privileges={appendPrivileges}", ID = "89b2134d-97b6-128d-aae4-0a69da57df46", Method = HTTPMethod.GET, Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        #endregion

        #region CREATE TABLE
        /// <summary>
        /// This route has no selection id and sits under /printingservice/table rather than
        /// /selection; skip and take default to 0, sortColumn to null and orderAscending to true.
        /// </summary>
        [RESTMethod(URITemplate = "/printingservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", ID = "44b4cd42-fe08-b97b-bc65-f87cf642ea27", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", Public = true)]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        #endregion

        #region CREATE TABLE BY SELECTION
        /// <summary>
        /// Takes the same query values as CreateTable, plus the selection Guid from the path; the
        /// table definition is the request body.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/printingservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", ID = "25085bd5-3678-798d-9602-9179be435334", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", Public = true)]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        #endregion

        #region STORE SELECTION
        /// <summary>
        /// A POST with no body parameter, so the optional filter is its only input.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/printingservice?filter={filter}", ID = "fcb74bf7-ac69-0339-ddd4-9e39ddb5e448", Method = HTTPMethod.POST, Public = true)]
        Selection CreateSelectionByType(string filter = null);
        #endregion

        #region UPDATE SELECTION BY SYNTHETIC
        /// <summary>
        /// Takes no privileges query, unlike the GET on this path, and returns nothing.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/printingservice/synthetic?filter={filter}", ID = "810c4f9d-df15-8adc-3ef5-13f9c01141a8", Method = HTTPMethod.PATCH, BodyParameter = "item", Public = true)]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
        #endregion
    }
}

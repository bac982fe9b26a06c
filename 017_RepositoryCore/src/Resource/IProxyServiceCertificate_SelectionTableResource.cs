/*
 * Declares the selection-scoped and tabular REST routes for proxy service certificates, with the
 * same shape as the printing and proxy service selection interfaces plus DeleteBySelection. Routes
 * under /selection/{id}/proxyservicecertificate take the selection Guid as id and read condensed,
 * full, count or synthetic views, write a synthetic entity back with PATCH, or delete with DELETE.
 * CreateSelectionByType POSTs a filter and returns a Selection. The two table routes take a
 * TableDefinition body and read paging and sort values from the query.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IProxyServiceCertificate_SelectionTableResource
    {
        #region GET ALL AS CONDENSED BY SELECTION
        [RESTMethod(URITemplate = "/selection/{id}/proxyservicecertificate?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "7909210d-8b5d-5898-c930-5e51286fe49c", Method = HTTPMethod.GET, Public = true)]
        List<ProxyServiceCertificate> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET ALL BY SELECTION
        /// <summary>
        /// The /full suffix separates this route from the condensed one, which otherwise has the
        /// same query values.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/proxyservicecertificate/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "190e727c-5c44-ddbb-dba8-15be8c62cfe3", Method = HTTPMethod.GET, Public = true)]
        List<ProxyServiceCertificate> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        #endregion

        #region GET COUNT BY SELECTION
        [RESTMethod(URITemplate = "/selection/{id}/proxyservicecertificate/count?filter={filter}", ID = "6c91f631-ce19-7cf8-a65b-c8c425c93b84", Method = HTTPMethod.GET, Public = true)]
        int GetCountBySelection(Guid id, string filter = null);
        #endregion

        #region GET SYNTHETIC BY SELECTION
        /// <summary>
        /// UpdateSelectionBySynthetic uses the same path with PATCH; appendPrivileges applies only
        /// to this GET.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/proxyservicecertificate/synthetic?filter={filter}&privileges={appendPrivileges}", ID = "f43c3ca9-3dba-946f-e16b-d2cbcabc676c", Method = HTTPMethod.GET, Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        #endregion

        #region CREATE TABLE
        /// <summary>
        /// Not selection-scoped despite the interface name: the path is
        /// /proxyservicecertificate/table, and skip and take default to 0, sortColumn to null and
        /// orderAscending to true.
        /// </summary>
        [RESTMethod(URITemplate = "/proxyservicecertificate/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", ID = "3c927f69-3264-411b-ead1-4f0269007b8b", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", Public = true)]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        #endregion

        #region CREATE TABLE BY SELECTION
        /// <summary>
        /// Takes the same query values as CreateTable, plus the selection Guid from the path.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/proxyservicecertificate/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", ID = "a4b03329-f8ec-9320-99df-a370394ea3a5", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", Public = true)]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        #endregion

        #region STORE SELECTION
        /// <summary>
        /// A POST with no body, so filter is the only input, and a Selection comes back.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/proxyservicecertificate?filter={filter}", ID = "16593b07-c42b-cb9d-fdf7-afb8374cdd7f", Method = HTTPMethod.POST, Public = true)]
        Selection CreateSelectionByType(string filter = null);
        #endregion

        #region UPDATE SELECTION BY SYNTHETIC
        [RESTMethod(URITemplate = "/selection/{id}/proxyservicecertificate/synthetic?filter={filter}", ID = "41a9f380-ec29-eef7-f3cb-4bb82327c28c", Method = HTTPMethod.PATCH, BodyParameter = "item", Public = true)]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
        #endregion

        #region DELETE BY SELECTION
        /// <summary>
        /// Uses DELETE on the same path and filter query as GetAllAsCondensedBySelection, but
        /// without orderby or privileges, and it returns nothing.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/proxyservicecertificate?filter={filter}", ID = "f568ceac-14c5-e561-8642-7c2b5c9d53e6", Method = HTTPMethod.DELETE, Public = true)]
        void DeleteBySelection(Guid id, string filter = null);
        #endregion
    }
}

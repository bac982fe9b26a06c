using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using Repository.Localization;
using Repository.WebSocketServer;

namespace Repository.Core.Resource
{
	/// <summary>
	/// List and table routes for licence access usage, returned through the ILicenseAccessUsage
	/// interface rather than a concrete model. There is no create, count or single-item route.
	/// Selection routes raise error 100001 for an unknown selection id. In the table methods take =
	/// 0 means all rows, so skip = 20 and take = 0 return everything after the first 20.
	/// </summary>
	public interface ILicenseAccessUsage_SelectionTableBaseResource
	{
		/// <summary>
        /// Get LicenseAccessUsage data as condensed list.
        /// This function returns a condensed list of LicenseAccessUsages.
        /// It can take filters, orderby and also returns only first 100 entries.
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>List<LicenseAccessUsage></returns>
        /// </summary>
        [RESTMethod(ID = "773055a5-eb74-8ac4-0e83-d6993e12d0d4", Method = HTTPMethod.GET, URITemplate = "/licenseaccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<ILicenseAccessUsage> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get LicenseAccessUsage data.
        /// This function returns all LicenseAccessUsages with all columns.
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>List<LicenseAccessUsage></returns>
        /// </summary>
        [RESTMethod(ID = "08ff4ea3-b634-774d-30b2-37a8382fa3c6", Method = HTTPMethod.GET, URITemplate = "/licenseaccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<ILicenseAccessUsage> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get LicenseAccessUsage data as condensed list by selection.
        /// This function returns a condensed list of LicenseAccessUsages by selection.
        /// It can take filters, orderby and also returns only first 100 entries.
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <exception cref="ResourceNotFoundException&lt;Selection&gt;">Error code 100001. Selection not found</exception>  
        /// <returns>List<LicenseAccessUsage></returns>
        /// </summary>
        [RESTMethod(ID = "dfc4fa52-e825-7f43-2057-0f926f6d2a9c", Method = HTTPMethod.GET, URITemplate = "/selection/{id}/licenseaccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<ILicenseAccessUsage> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get LicenseAccessUsage data as full list by selection.
        /// This function returns a full list of LicenseAccessUsages by selection.
        /// It can take filters, orderby and also returns only first 100 entries.
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <exception cref="ResourceNotFoundException&lt;Selection&gt;">Error code 100001. Selections not found</exception>  
        /// <returns>List<LicenseAccessUsage></returns>
        /// </summary>
        [RESTMethod(ID = "c2cc2ea3-32a5-5e2b-6dbd-7d4dba0660ac", Method = HTTPMethod.GET, URITemplate = "/selection/{id}/licenseaccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<ILicenseAccessUsage> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Update LicenseAccessUsage resource list by selection.
        /// This function returns a table of all LicenseAccessUsage by selection with the specified columns from the table definition.
        /// (Not partial updates in the resource, only in the selection list ids)
        /// <param name="tableDefinition">Tabledefinition</param>
        /// <param name="filter">Filter values</param>
        /// <param name="skip">Number of items to skip </param>
        /// <param name="take">Number of items to take, 0=all </param>
        /// <param name="sortColumn">Column to sort after</param>
        /// <param name="orderAscending">true to sort ascending, false to sort descending </param>
        /// <exception cref="ResourceNotFoundException&lt;Selection&gt;">Error code 100001. Selections not found</exception>  
        /// <returns>Table</returns>
        /// </summary>
        [RESTMethod(ID = "2fc2fe66-200a-f679-e03f-d6f7e2db972a", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", URITemplate = "/licenseaccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true)]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Update LicenseAccessUsage resource list by selection.
        /// This function returns a table of all LicenseAccessUsage by selection with the specified columns from the table definition.
        /// (Not partial updates in the resource, only in the selection list ids)
        /// <param name="tableDefinition">Tabledefinition</param>
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <param name="skip">Number of items to skip </param>
        /// <param name="take">Number of items to take, 0=all </param>
        /// <param name="sortColumn">Column to sort after</param>
        /// <param name="orderAscending">true to sort ascending, false to sort descending </param>
        /// <exception cref="ResourceNotFoundException&lt;Selection&gt;">Error code 100001. Selections not found</exception>  
        /// <returns>Table</returns>
        /// </summary>
        [RESTMethod(ID = "2d4829df-e573-85dd-c5b3-81efa2d10eb5", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", URITemplate = "/selection/{id}/licenseaccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true)]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

    }
}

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
    /// Selection-scoped reads and tables for file references. Each "{id}" is a selection
    /// identifier, and an unknown selection raises error 100001. In the table methods take = 0
    /// means all rows, so skip = 20 and take = 0 return everything after the first 20. CreateTable
    /// takes no selection id despite its summary. Unlike the file extension version, this contract
    /// has no DeleteBySelection route.
    /// </summary>
    public interface IFileReference_SelectionTableResource
    {

        /// <summary>
        /// Get FileReference data as condensed list by selection.
        /// This function returns a condensed list of FileReferences by selection.
        /// It can take filters, orderby and also returns only first 100 entries.
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <exception cref="ResourceNotFoundException&lt;Selection&gt;">Error code 100001. Selection not found</exception>  
        /// <returns>List<FileReference></returns>
        /// </summary>
        [RESTMethod(ID = "9399419c-ebf8-0b9b-dc1b-da1462be506a", Method = HTTPMethod.GET, URITemplate = "/selection/{id}/filereference?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<FileReference> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get FileReference data as full list by selection.
        /// This function returns a full list of FileReferences by selection.
        /// It can take filters, orderby and also returns only first 100 entries.
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <exception cref="ResourceNotFoundException&lt;Selection&gt;">Error code 100001. Selections not found</exception>  
        /// <returns>List<FileReference></returns>
        /// </summary>
        [RESTMethod(ID = "dc80636d-9e33-a9ce-36cf-c0af16bb06b4", Method = HTTPMethod.GET, URITemplate = "/selection/{id}/filereference/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<FileReference> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get FileReference count by selection. 
        /// This function returns the number of FileReferences by selection that match filter.
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <exception cref="ResourceNotFoundException&lt;Selection&gt;">Error code 100001. Selection not found</exception>  
        /// <returns>Integer</returns>
        /// </summary>
        [RESTMethod(ID = "c2a059dd-e793-f286-4e19-ae3f29348e4d", Method = HTTPMethod.GET, URITemplate = "/selection/{id}/filereference/count?filter={filter}", Public = true)]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Get SyntheticRootEntity data for the FileReferences by selection.
        /// This function returns the SyntheticRootEntity Entity for data as column definition and data by selection.
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>SyntheticRootEntity</returns>
        /// </summary>
        [RESTMethod(ID = "16a5058f-2807-a781-46f7-622b79a0b37a", Method = HTTPMethod.GET, URITemplate = "/selection/{id}/filereference/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Update FileReference resource list by selection.
        /// This function returns a table of all FileReference by selection with the specified columns from the table definition.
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
        [RESTMethod(ID = "25f3c5d1-c600-d206-7675-1290d0ada609", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", URITemplate = "/filereference/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true)]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Update FileReference resource list by selection.
        /// This function returns a table of all FileReference by selection with the specified columns from the table definition.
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
        [RESTMethod(ID = "229c294a-7c93-ef86-30a0-0679dfa72d6e", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", URITemplate = "/selection/{id}/filereference/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true)]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Get new selection of type Filereference
        /// <param name="filter">Filter values</param>
        /// <returns>Selection</returns>
        /// </summary>
        [RESTMethod(ID = "ac67b464-23c1-1d97-49f4-994c6b4820ca", Method = HTTPMethod.POST, URITemplate = "/selection/filereference?filter={filter}", Public = true)]
        Selection CreateSelectionByType(string filter = null);
    }
}

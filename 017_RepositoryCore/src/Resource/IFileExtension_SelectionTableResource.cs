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
    /// Selection-scoped reads, tables and deletes for file extensions. Every "{id}" here is a
    /// selection identifier, not a file extension identifier, and an unknown selection raises error
    /// 100001. In CreateTable and CreateTableBySelection, take = 0 means all rows, so skip = 20 and
    /// take = 0 return everything after the first 20. CreateTable has no selection id and uses the
    /// "/fileextension/table" route even though its summary mentions a selection.
    /// CreateSelectionByType is a POST that builds a new selection from the filter.
    /// DeleteBySelection removes every matching file extension in the selection and needs write
    /// access to each.
    /// </summary>
    public interface IFileExtension_SelectionTableResource
    {

        /// <summary>
        /// Get FileExtension data as condensed list by selection.
        /// This function returns a condensed list of FileExtensions by selection.
        /// It can take filters, orderby and also returns only first 100 entries.
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <exception cref="ResourceNotFoundException&lt;Selection&gt;">Error code 100001. Selection not found</exception>  
        /// <returns>List<FileExtension></returns>
        /// </summary>
        [RESTMethod(ID = "c064900e-18c0-9035-093c-916aac276efc", Method = HTTPMethod.GET, URITemplate = "/selection/{id}/fileextension?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<FileExtension> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get FileExtension data as full list by selection.
        /// This function returns a full list of FileExtensions by selection.
        /// It can take filters, orderby and also returns only first 100 entries.
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <param name="orderBy">Order by value, default Order is Ascending and no need to specify this.. but if needed, mentioned at Sorters.cs</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <exception cref="ResourceNotFoundException&lt;Selection&gt;">Error code 100001. Selections not found</exception>  
        /// <returns>List<FileExtension></returns>
        /// </summary>
        [RESTMethod(ID = "d5d11607-852b-ac35-0605-dde09573d5ef", Method = HTTPMethod.GET, URITemplate = "/selection/{id}/fileextension/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true)]
        List<FileExtension> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get FileExtension count by selection. 
        /// This function returns the number of FileExtensions by selection that match filter.
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <exception cref="ResourceNotFoundException&lt;Selection&gt;">Error code 100001. Selection not found</exception>  
        /// <returns>Integer</returns>
        /// </summary>
        [RESTMethod(ID = "8edaa072-3e86-8cfd-d4de-97ec3a424ed7", Method = HTTPMethod.GET, URITemplate = "/selection/{id}/fileextension/count?filter={filter}", Public = true)]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Get SyntheticRootEntity data for the FileExtensions by selection.
        /// This function returns the SyntheticRootEntity Entity for data as column definition and data by selection.
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <param name="appendPrivileges">Append privileges on the return entity</param>
        /// <returns>SyntheticRootEntity</returns>
        /// </summary>
        [RESTMethod(ID = "a2a50bf8-39cd-7c46-353b-e29b373f5c43", Method = HTTPMethod.GET, URITemplate = "/selection/{id}/fileextension/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Update FileExtension resource list by selection.
        /// This function returns a table of all FileExtension by selection with the specified columns from the table definition.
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
        [RESTMethod(ID = "d746de37-616f-103a-6aaa-13f1937b7e15", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", URITemplate = "/fileextension/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true)]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Update FileExtension resource list by selection.
        /// This function returns a table of all FileExtension by selection with the specified columns from the table definition.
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
        [RESTMethod(ID = "30e881d2-763f-8d07-2a0b-b4a82d409e24", Method = HTTPMethod.POST, BodyParameter = "tableDefinition", URITemplate = "/selection/{id}/fileextension/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", Public = true)]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Get new selection of type Fileextension
        /// <param name="filter">Filter values</param>
        /// <returns>Selection</returns>
        /// </summary>
        [RESTMethod(ID = "aebdd7bb-cd49-6a8c-c761-167bccd2c6f1", Method = HTTPMethod.POST, URITemplate = "/selection/fileextension?filter={filter}", Public = true)]
        Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Delete FileExtension resource list using selection.
        /// This function deletes all FileExtension resources in selection by ids.        
        /// <param name="id">Selection identifier</param>
        /// <param name="filter">Filter values</param>
        /// <exception cref="ResourceNotFoundException&lt;Selection&gt;">Error code 100001. Selection not found</exception>  
        /// <exception cref="ResourceAccessDeniedException" >Error code 100003. Failed to authorize write access to FileExtension</exception>  
        /// </summary>
        [RESTMethod(ID = "1c6e7b84-d65b-ffdf-0bc1-203cafec3caa", Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/fileextension?filter={filter}", Public = true)]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using System.Collections.Generic;
using System;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Specialized Repository Resource API interface for "userdirectory_SelectionTable".
    /// Only use this interface directly when you *really* care about the latency of your calls.
    /// Otherwise use "IUserDirectory_Broker".
    /// </summary>
    public interface IUserDirectory_SelectionTableResource
    {
        /// <summary>
        /// Get a list of UserDirectory from objects in the selection.
        /// </summary>
        /// <param name="id">Id of the Selection to use</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="orderBy">Order-by expression used for query, one-field only (e.g. 'Id desc')</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>List of UserDirectory</returns>
        [RESTMethod(
            URITemplate = "/selection/{id}/userdirectory?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "c71ca030-f572-77da-3502-429595b58d5a")]
        List<UserDirectory> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null,
                                       bool appendPrivileges = false);
        
        /// <summary>
        /// Get a list of UserDirectory from objects in the selection.
        /// </summary>
        /// <param name="id">Id of the Selection to use</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="orderBy">Order-by expression used for query (e.g. 'Id desc')</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>Collection of UserDirectory</returns>
        [RESTMethod(
            URITemplate = "/selection/{id}/userdirectory/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "21ba1917-8efb-0549-5618-c3837dea75ef")]
        List<UserDirectory> GetAllBySelection(Guid id, string filter = null, 
                                string orderBy = null,
                                bool appendPrivileges = false);

        /// <summary>
        /// Get count of UserDirectory from objects in the selection.
        /// </summary>
        /// <param name="id">Id of the Selection to use</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <returns>Count of UserDirectory</returns>
        [RESTMethod(
            URITemplate = "/selection/{id}/userdirectory/count?filter={filter}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "1052853a-1fb1-59e1-55ee-bb8b863e809c")]
        int GetCountBySelection(Guid id, string filter = null);
        
        /// <summary>
        /// Get a Synthetic selection object by UserDirectory in a Selection.
        /// </summary>
        /// <param name="id">Id of the Selection to use</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>SyntheticRootEntity</returns>
        [RESTMethod(
            URITemplate = "/selection/{id}/userdirectory/synthetic?filter={filter}&privileges={appendPrivileges}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "a5f94354-8de7-ff22-5baf-54fcd9ca16aa")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        
        /// <summary>
        /// Create a list of UserDirectory formated as a table.
        /// </summary>
        /// <param name="tableDefinition">List of columns</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="skip">Number of items to skip from the query</param>
        /// <param name="take">Number of items to take from the query</param>
        /// <param name="sortColumn">Column to order by</param>
        /// <param name="orderAscending">If data should be sorted ascending or not</param>
        /// <returns>Table with column headers and data</returns>
        [RESTMethod(
            URITemplate = "/userdirectory/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
            BodyParameter = "tableDefinition",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "d801f6b1-78af-108b-af13-5938ad4600c0")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null,
                          int skip = 0, int take = 0, string sortColumn = null,
                          bool orderAscending = true);
        
        /// <summary>
        /// Create a list of UserDirectory in a Selection formated as a table
        /// </summary>
        /// <param name="tableDefinition">List of columns</param>
        /// <param name="id">Id of the Selection to use</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="skip">Number of items to skip from the query</param>
        /// <param name="take">Number of items to take from the query</param>
        /// <param name="sortColumn">Column to order by</param>
        /// <param name="orderAscending">If data should be sorted ascending or not</param>
        /// <returns>Table with column headers and data</returns>
        [RESTMethod(
            URITemplate = "/selection/{id}/userdirectory/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
            BodyParameter = "tableDefinition",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "de55ce81-f615-f788-88cc-dfe0e53a6787")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null,
                          int skip = 0, int take = 0, string sortColumn = null,
                          bool orderAscending = true);

        /// <summary>
        /// Create a new Selection by UserDirectory type. Includes content.
        /// </summary>
        /// <param name="filter">Filter expression used for query</param>
        /// <returns>New Selection by UserDirectory</returns>
        [RESTMethod(
            URITemplate = "/selection/userdirectory?filter={filter}",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "79b69cea-7f08-89d9-ee6b-a5f5ec01c5fb")]
        Selection CreateSelectionByType(string filter = null);
        
        /// <summary>
        /// Updates a list of UserDirectory with a Synthetic Root Entity (optional: using a filter).
        /// </summary>
        /// <param name="item">Synthetic Root Entity to use to update entities</param>
        /// <param name="id">Id of the Selection to use</param>
        /// <param name="filter">Filter expression used for query</param>
        [RESTMethod(
            URITemplate = "/selection/{id}/userdirectory/synthetic?filter={filter}",
            BodyParameter = "item",
            Public = true,
            Method = HTTPMethod.PUT,
            ID = "f7488713-1a0a-c517-10b1-08122942b653")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
        
        /// <summary>
        /// Deletes a list of UserDirectory (optional: using a filter).
        /// </summary>
        /// <param name="id">Id of the Selection to use</param>
        /// <param name="filter">Filter expression used for query</param>
        [RESTMethod(
            URITemplate = "/selection/{id}/userdirectory?filter={filter}",
            Public = true,
            Method = HTTPMethod.DELETE,
            ID = "44881133-0282-0a5c-f0df-7400695ee01f")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

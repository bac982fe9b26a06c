using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using System.Collections.Generic;
using System;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Specialized Repository Resource API interface for "tempcontent_SelectionTable".
    /// Only use this interface directly when you *really* care about the latency of your calls.
    /// Otherwise use "ITempContent_Broker".
    /// </summary>
    public interface ITempContent_SelectionTableResource
    {
        /// <summary>
        /// Get a list of TempContent from objects in the selection.
        /// </summary>
        /// <param name="id">Id of the Selection to use</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="orderBy">Order-by expression used for query, one-field only (e.g. 'Id desc')</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>List of TempContent</returns>
        [RESTMethod(
            URITemplate = "/selection/{id}/tempcontent?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "fb742b2f-d83c-0bd8-ea82-4584c30938a8")]
        List<TempContent> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null,
                                       bool appendPrivileges = false);
        
        /// <summary>
        /// Get a list of TempContent from objects in the selection.
        /// </summary>
        /// <param name="id">Id of the Selection to use</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="orderBy">Order-by expression used for query (e.g. 'Id desc')</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>Collection of TempContent</returns>
        [RESTMethod(
            URITemplate = "/selection/{id}/tempcontent/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "1f8e38fd-c9b8-2d79-be02-9bfd2bf5a741")]
        List<TempContent> GetAllBySelection(Guid id, string filter = null, 
                                string orderBy = null,
                                bool appendPrivileges = false);

        /// <summary>
        /// Get count of TempContent from objects in the selection.
        /// </summary>
        /// <param name="id">Id of the Selection to use</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <returns>Count of TempContent</returns>
        [RESTMethod(
            URITemplate = "/selection/{id}/tempcontent/count?filter={filter}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "be76bcec-65f8-2cb4-060c-617bc2585a9a")]
        int GetCountBySelection(Guid id, string filter = null);
        
        /// <summary>
        /// Get a Synthetic selection object by TempContent in a Selection.
        /// </summary>
        /// <param name="id">Id of the Selection to use</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>SyntheticRootEntity</returns>
        [RESTMethod(
            URITemplate = "/selection/{id}/tempcontent/synthetic?filter={filter}&privileges={appendPrivileges}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "f7763355-b778-0e46-e358-83ed364f86f5")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        
        /// <summary>
        /// Create a list of TempContent formated as a table.
        /// </summary>
        /// <param name="tableDefinition">List of columns</param>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="skip">Number of items to skip from the query</param>
        /// <param name="take">Number of items to take from the query</param>
        /// <param name="sortColumn">Column to order by</param>
        /// <param name="orderAscending">If data should be sorted ascending or not</param>
        /// <returns>Table with column headers and data</returns>
        [RESTMethod(
            URITemplate = "/tempcontent/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
            BodyParameter = "tableDefinition",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "52743d63-19d9-61d2-f03e-c71de7ea40a0")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null,
                          int skip = 0, int take = 0, string sortColumn = null,
                          bool orderAscending = true);
        
        /// <summary>
        /// Create a list of TempContent in a Selection formated as a table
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
            URITemplate = "/selection/{id}/tempcontent/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}",
            BodyParameter = "tableDefinition",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "bca8fd5b-bf36-c7e9-32bf-73e7870ae71b")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null,
                          int skip = 0, int take = 0, string sortColumn = null,
                          bool orderAscending = true);

        /// <summary>
        /// Create a new Selection by TempContent type. Includes content.
        /// </summary>
        /// <param name="filter">Filter expression used for query</param>
        /// <returns>New Selection by TempContent</returns>
        [RESTMethod(
            URITemplate = "/selection/tempcontent?filter={filter}",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "d1f9c653-99b9-3cf2-c963-99f3d3b1484a")]
        Selection CreateSelectionByType(string filter = null);
    }
}

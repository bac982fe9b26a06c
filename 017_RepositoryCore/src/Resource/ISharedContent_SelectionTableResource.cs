using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ISharedContent_SelectionTableResource
    {
        /// <summary>
        /// Gets a list of <see cref="SharedContent"/> entries kept in a user selection.
        /// Use the Count command to get the number of entries in a selection
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <param name="orderBy">
        /// Property to sort the results by. Defaults to undefined order in case this parameter is omitted.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for user in each entity. Default is false.
        /// </param>
        /// <returns>
        /// Returns a collection of entries with description and id including a rel-self URL.
        /// </returns>
        [RESTMethod(URITemplate = "/selection/{id}/sharedcontent?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "295b1738-7924-094d-91b7-288c61090960")]
        List<SharedContent> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a list of <see cref="SharedContent"/> entries kept in a user selection.
        /// All relations and properties are included but not the references to further objects.
        /// Use the Count command to get the number of entries in a selection
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <param name="orderBy">
        /// Property to sort the results by. Defaults to undefined order in case this parameter is omitted.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for user in each entity. Default is false.
        /// </param>
        /// <returns>
        /// Returns a collection of entries including all relations and properties including a rel-self URL
        /// </returns>
        [RESTMethod(URITemplate = "/selection/{id}/sharedcontent/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "2b12e7cf-9f85-3d7d-d7d3-6d88157844c4")]
        List<SharedContent> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a count of the number of <see cref="SharedContent"/> entries kept in a user selection.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <returns>
        /// Gets the count of SharedContents in a user selection.
        /// </returns>
        [RESTMethod(URITemplate = "/selection/{id}/sharedcontent/count?filter={filter}", Method = HTTPMethod.GET, Public = true, ID = "c3c1ee38-050e-ee87-a4b0-93da4c5c3e20")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Gets the structure of a Synthetic collection for the <see cref="SharedContent"/> in  a user selection.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <param name="appendPrivileges">
        /// Return a preview of the privileges for user in each entity. Default is false.
        /// </param>
        /// <returns>
        /// The SyntheticRootEntity structured synthetic element for the SharedContent only.
        /// </returns>
        [RESTMethod(URITemplate = "/selection/{id}/sharedcontent/synthetic?filter={filter}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "17edccbf-7bca-e692-c147-4f1a38fa6ba5")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Creates a table metadata for a list of <see cref="SharedContent"/> entries.
        /// </summary>
        /// <param name="tableDefinition">
        /// The table definition that is to be copied and initialized based on the created entries.
        /// </param>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <param name="skip">
        /// The skip.
        /// </param>
        /// <param name="take">
        /// The take.
        /// </param>
        /// <param name="sortColumn">
        /// The sort Column.
        /// </param>
        /// <param name="orderAscending">
        /// The order Ascending.
        /// </param>
        /// <returns>
        /// A table with metadata.
        /// </returns>  
        [RESTMethod(URITemplate = "/sharedcontent/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Method = HTTPMethod.POST, Public = true, ID = "f891f29a-d6ba-8ff4-9dc3-92050b9aeb3c")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Creates a table metadata for a list of <see cref="SharedContent"/> entries kept in a user selection.
        /// </summary>
        /// <param name="tableDefinition">
        /// The table definition that is to be copied and initialized based on the created entries.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <param name="skip">
        /// The skip.
        /// </param>
        /// <param name="take">
        /// The take.
        /// </param>
        /// <param name="sortColumn">
        /// The sort Column.
        /// </param>
        /// <param name="orderAscending">
        /// The order Ascending.
        /// </param>
        /// <returns>
        /// A table with metadata.
        /// </returns>  
        [RESTMethod(URITemplate = "/selection/{id}/sharedcontent/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Method = HTTPMethod.POST, Public = true, ID = "3a39bc15-645c-97bb-adea-773a2f6569d0")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Creates a selection of sharedcontents from a filter.
        /// </summary>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <returns>
        /// The created Selection.
        /// </returns>  
        [RESTMethod(URITemplate = "/selection/sharedcontent?filter={filter}", Method = HTTPMethod.POST, Public = true, ID = "6cbda8e3-0880-5a47-d3d9-13c771590c76")]
        Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Updates the SharedContent collection in a user selection from a synthetic structure.
        /// </summary>
        /// <param name="item">
        /// The SyntheticRootEntity structured synthetic element for the sharedcontent only.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        [RESTMethod(URITemplate = "/selection/{id}/sharedcontent/synthetic?filter={filter}", BodyParameter = "item", Method = HTTPMethod.PUT, Public = true, ID = "983d5af3-6d9c-4432-ce70-248a460be631")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// Deletes the <see cref="SharedContent"/> entities kept in a user selection.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        [RESTMethod(URITemplate = "/selection/{id}/sharedcontent?filter={filter}", Method = HTTPMethod.DELETE, Public = true, ID = "030a4211-cc9b-2e82-a6d8-cdb4154bb541")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

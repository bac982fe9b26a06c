using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table views for StaticContentReference, keyed by the selection Guid in
    /// "/selection/{id}". Unlike the SharedContent contract, it offers no synthetic update and no
    /// delete-by-selection, so a selection can be read, counted and tabled here but not changed.
    /// CreateTable serves "/staticcontentreference/table" over all entries rather than a selection.
    /// Both table calls read "tableDefinition" from the body, with skip and take defaulting to 0.
    /// CreateSelectionByType is a POST with no body, and an omitted filter selects every entry.
    /// </summary>
    public interface IStaticContentReference_SelectionTableResource
    {
        /// <summary>
        /// Gets a list of <see cref="StaticContentReference"/> entries kept in a user selection.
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
        /// Returns a collection of StaticContentReference entities kept in the user selection.
        /// </returns>
        [RESTMethod(URITemplate = "/selection/{id}/staticcontentreference?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "814d2c50-fb6d-61a7-c374-3508de5f2c17")]
        List<StaticContentReference> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a list of <see cref="StaticContentReference"/> entries kept in a user selection.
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
        /// Returns a collection of StaticContentReference entities in a user selection.
        /// </returns>
        [RESTMethod(URITemplate = "/selection/{id}/staticcontentreference/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "e7d944ab-769a-8bb6-73f0-52dd2a7cf98b")]
        List<StaticContentReference> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a count of the number of <see cref="StaticContentReference"/> entries kept in a user selection.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <returns>
        /// Gets the count of StaticContentReferences in a user selection.
        /// </returns>
        [RESTMethod(URITemplate = "/selection/{id}/staticcontentreference/count?filter={filter}", Method = HTTPMethod.GET, Public = true, ID = "1c5f7c8e-6d28-22ea-8af7-9f0e48cbfe6e")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Gets the structure of a Synthetic collection for the StaticContentReference in  a user selection.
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
        /// The SyntheticRootEntity structured synthetic element for the StaticContentReference only.
        /// </returns>
        [RESTMethod(URITemplate = "/selection/{id}/staticcontentreference/synthetic?filter={filter}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "68471d1f-bec4-12d2-a2e9-6e8c93bd2dcb")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Creates a table metadata for a list of <see cref="StaticContentReference"/> entries.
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
        [RESTMethod(URITemplate = "/staticcontentreference/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Method = HTTPMethod.POST, Public = true, ID = "679cb8f9-9d9e-36b9-b1c2-ea42ffb2fe7f")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Creates a table metadata for a list of <see cref="StaticContentReference"/> entries kept in a user selection.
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
        [RESTMethod(URITemplate = "/selection/{id}/staticcontentreference/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Method = HTTPMethod.POST, Public = true, ID = "eba62d2c-af6a-0719-1623-3ccec7c60063")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Creates a selection of staticcontentreferences from a filter.
        /// </summary>
        /// <param name="filter">
        /// Logical expression to filter the results by. Always returns all results if this parameter is omitted.
        /// </param>
        /// <returns>
        /// The created Selection.
        /// </returns>  
        [RESTMethod(URITemplate = "/selection/staticcontentreference?filter={filter}", Method = HTTPMethod.POST, Public = true, ID = "21577a2c-fdcb-62ec-313d-48e219e27ae5")]
        Selection CreateSelectionByType(string filter = null);
    }
}

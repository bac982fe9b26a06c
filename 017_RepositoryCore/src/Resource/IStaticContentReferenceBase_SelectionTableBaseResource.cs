using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Read and table contract over the IStaticContentReferenceBase interface type, so lists hold
    /// whatever concrete types implement it. Unlike the concrete contracts, it has no count,
    /// synthetic, selection-creation or write routes; the only routes are list, full list, the two
    /// selection lists and the two tables. Its routes live under "staticcontentreferencebase",
    /// which keeps them apart from the "staticcontentreference" paths of the concrete type. The
    /// selection variants take the selection Guid as id. The table calls read "tableDefinition"
    /// from the body, with skip and take defaulting to 0 and ascending order by default.
    /// </summary>
    public interface IStaticContentReferenceBase_SelectionTableBaseResource
    {
        /// <summary>
        /// Gets a collection of <see cref="IStaticContentReferenceBase"/> entries.
        /// </summary>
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
        [RESTMethod(URITemplate = "/staticcontentreferencebase?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "4701eb9b-e8d5-a40b-83e9-898af442269d")]
        List<IStaticContentReferenceBase> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a collection of <see cref="IStaticContentReferenceBase"/> entries.
        /// All relations and properties are included but not the references to further objects.
        /// </summary>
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
        /// References to linked content must be fetched from their specific endpoints.
        /// </returns>
        [RESTMethod(URITemplate = "/staticcontentreferencebase/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "5969ad17-bfa7-396a-3b69-57bfe77dcd94")]
        List<IStaticContentReferenceBase> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a list of <see cref="IStaticContentReferenceBase"/> entries kept in a user selection.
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
        /// Returns a collection of static content reference entities kept in the user selection.
        /// </returns>
        [RESTMethod(URITemplate = "/selection/{id}/staticcontentreferencebase?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "efd10108-fdc0-f1bb-5e79-4c5be6bf1c5a")]
        List<IStaticContentReferenceBase> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Gets a list of <see cref="IStaticContentReferenceBase"/> entries kept in a user selection.
        /// All relations and properties are included but not the references to further objects.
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
        /// Returns a collection of static content reference entities in a user selection.
        /// </returns>
        [RESTMethod(URITemplate = "/selection/{id}/staticcontentreferencebase/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Method = HTTPMethod.GET, Public = true, ID = "efc4d04e-bac8-7d95-4bf1-11dc7ab0ff0d")]
        List<IStaticContentReferenceBase> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Creates a table metadata for a collection of <see cref="IStaticContentReferenceBase"/> entries.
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
        [RESTMethod(URITemplate = "/staticcontentreferencebase/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Method = HTTPMethod.POST, Public = true, ID = "e98a9177-89d6-11a4-c44a-e853458447a4")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Creates a table metadata for a list of <see cref="IStaticContentReferenceBase"/> entries kept in a user selection.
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
        [RESTMethod(URITemplate = "/selection/{id}/staticcontentreferencebase/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Method = HTTPMethod.POST, Public = true, ID = "37c78528-899c-68fa-865d-716034e42de5")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
    }
}

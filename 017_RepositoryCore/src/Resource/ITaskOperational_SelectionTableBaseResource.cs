/*
 * Offers read and table routes for ITaskOperational, returned as that interface type, in two
 * scopes: all items under /taskoperational, or one selection under
 * /selection/{id}/taskoperational. Unlike the SystemRule and Tag selection interfaces, it has no
 * count, synthetic, create-selection, update or delete route. Every route is Public.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ITaskOperational_SelectionTableBaseResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/taskoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "f747a041-4f24-43c6-235b-5083818dc675")]
        List<ITaskOperational> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// The /full segment is all that separates this route from GetAllAsCondensed. filter,
        /// orderBy and appendPrivileges are optional in both.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/taskoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "c21725f3-c29b-b3e6-48ae-e7c75239b912")]
        List<ITaskOperational> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/taskoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "7d6e37a3-1b08-5b24-ccb8-5fdcddd5c375")]
        List<ITaskOperational> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Adds /full to the selection route above. The selection id comes from the path, and the
        /// same optional query parameters follow.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/taskoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "fe9a3e05-56fc-473b-3fd9-62905164664a")]
        List<ITaskOperational> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Posts a TableDefinition and returns a Table over all items. skip and take start at 0,
        /// sortColumn at null, and order is ascending unless orderAscending is false.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/taskoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "50de8759-872c-45ec-2d51-7b32dc41541b")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Adds the selection id to the CreateTable parameters. It sits after tableDefinition in
        /// the signature.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/taskoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "df96724a-cd65-1790-636f-63d5487108ce")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
    }
}

/*
 * Routes selection and table operations for Tag. Most address a selection by its Guid under
 * /selection/{id}/tag. CreateTable and CreateSelectionByType act on tags without a selection.
 * CreateSelectionByType returns a Selection from an optional filter. The remaining routes list,
 * count, tabulate, rewrite through a SyntheticRootEntity or delete the tags of a given selection
 * id. Every route is Public.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ITag_SelectionTableResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/tag?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "9a5d8d7d-1de2-95e1-fc47-4651d58ee8a9")]
        List<Tag> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Shares all parameters with GetAllAsCondensedBySelection; the route adds only /full.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/tag/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "2b68355f-5fde-4c4e-60b2-637e2376a80e")]
        List<Tag> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/tag/count?filter={filter}", Public = true, ID = "fd2a487b-98db-adec-da4d-ad0dd2ea51ce")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Returns a SyntheticRootEntity for the selected tags. UpdateSelectionBySynthetic sends
        /// the same type back by PUT on the same path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/tag/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "b50f780c-878b-1bbc-4aa7-a583320283f1")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Builds a Table from the TableDefinition in the body across all tags. skip and take
        /// default to 0, sortColumn to null, and orderAscending to true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/tag/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "f6b4ada7-c6e9-c59d-5a11-59ba6239f6f2")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Adds the selection id to the CreateTable parameters. The id follows the body parameter
        /// in the method signature.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/tag/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "a9ddf59e-247a-7f0f-6fb3-312b76d5f610")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Has no body, so the optional filter in the query is all that shapes the new selection.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/tag?filter={filter}", Public = true, ID = "9ce01442-9e56-d7ba-50f0-dc08e8f39763")]
        Selection CreateSelectionByType(string filter = null);

        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/selection/{id}/tag/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "07f51dde-e3ba-6d21-753f-ca4bc287b7c8")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// Sends no body and returns nothing. The optional filter limits which selected tags the
        /// call applies to.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/tag?filter={filter}", Public = true, ID = "20f38132-b94d-ebea-a9d9-b0d066b01123")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

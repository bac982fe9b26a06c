/*
 * Declares selection-scoped and table routes for SchemaEventOperational: the same set as for
 * SchedulerService plus a delete-by-selection route. Most routes carry the selection Guid in the
 * path after /selection/; CreateTable and CreateSelectionByType do not.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ISchemaEventOperational_SelectionTableResource
    {
        /// <summary>
        /// The selection id is bound from the path. For a direct caller, filter and orderBy default
        /// to null and appendPrivileges defaults to false.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/schemaeventoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "fb9b11ab-54ee-4fa9-c04c-c022fb937399")]
        List<SchemaEventOperational> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        /// <summary>
        /// Differs from the condensed form only by the /full segment.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/schemaeventoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "6bb3e5f9-0c22-bd2e-68c4-af9431c5352e")]
        List<SchemaEventOperational> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        /// <summary>
        /// Returns an int, and filter is its only query parameter.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/schemaeventoperational/count?filter={filter}", Public = true, ID = "2073c53e-58cd-7652-1692-57193f3d7895")]
        int GetCountBySelection(Guid id, string filter = null);
        /// <summary>
        /// This synthetic GET and the PUT in UpdateSelectionBySynthetic share one path and exchange
        /// a SyntheticRootEntity.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/schemaeventoperational/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "dfbb7016-f849-4571-d7ce-1990622ddc59")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        /// <summary>
        /// This route has no selection id. skip and take default to 0, sortColumn to null and
        /// orderAscending to true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/schemaeventoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "fb46f0d6-8a1c-fe70-af4a-6305a5ab6b61")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        /// <summary>
        /// The table definition is the body, the selection id comes from the path, and the paging
        /// and sort values come from the query.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/schemaeventoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "85c2a767-dd4d-fa28-bb0d-dd64c2003fa2")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        /// <summary>
        /// A POST with no body, so filter is its only input.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/schemaeventoperational?filter={filter}", Public = true, ID = "512b5dc8-9fc4-795a-d074-549131569554")]
        Selection CreateSelectionByType(string filter = null);
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/selection/{id}/schemaeventoperational/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "3b86e308-4d77-fbb0-7868-79b921b9eb24")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
        /// <summary>
        /// A DELETE on the selection-scoped path that takes the selection id and an optional filter
        /// and returns nothing.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/schemaeventoperational?filter={filter}", Public = true, ID = "f8b1f51d-affc-0324-4935-c3984f6cb277")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

/*
 * Declares selection-scoped routes for app objects: listing, counting, synthetic views, paged
 * tables, creating a selection from a filter, and updating or deleting through a selection. Every
 * route except CreateTable and CreateSelectionByType carries the selection id in a /selection/{id}
 * path. CreateSelectionByType is a bodyless POST that returns a Selection built from a filter over
 * app objects.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    using System;
    using System.Collections.Generic;

    public interface IAppObject_SelectionTableResource
    {
        /// <summary>
        /// The condensed and full selection lists differ only by the /full segment. Both take the
        /// selection id from the path and the same filter, orderby and privileges query values.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/app/object?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "b6b88330-08b6-7f37-684b-7ed1cefd05de", Method = HTTPMethod.GET, Public = true)]
        List<AppObject> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/selection/{id}/app/object/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", ID = "37036c8c-8f76-bae2-903e-bcc3c566d08d", Method = HTTPMethod.GET, Public = true)]
        List<AppObject> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(URITemplate = "/selection/{id}/app/object/count?filter={filter}", ID = "60922e6c-8415-8c0c-a55d-e8db6f5567a7", Method = HTTPMethod.GET, Public = true)]
        int GetCountBySelection(Guid id, string filter = null);
        /// <summary>
        /// The synthetic view is read here with GET and written back by UpdateSelectionBySynthetic
        /// with PUT on the same path; only the read accepts privileges.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/app/object/synthetic?filter={filter}&privileges={appendPrivileges}", ID = "d9f4aa41-4a62-e3be-2494-7f0b68ac0ce8", Method = HTTPMethod.GET, Public = true)]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        /// <summary>
        /// The table definition is the POST body, and paging (skip, take) and sorting (sortColumn,
        /// orderAscending) come from the query. Unlike CreateTableBySelection, the path has no
        /// selection id.
        /// </summary>
        [RESTMethod(URITemplate = "/app/object/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", ID = "c66511cc-5159-6296-714c-c47c9bc9d5e2", BodyParameter = "tableDefinition", Method = HTTPMethod.POST, Public = true)]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        /// <summary>
        /// The tableDefinition parameter is bound from the body and id from the path, even though
        /// id comes second in the parameter list.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/app/object/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", ID = "032c65aa-013c-889d-7426-b9c3fd7e75ca", BodyParameter = "tableDefinition", Method = HTTPMethod.POST, Public = true)]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        [RESTMethod(URITemplate = "/selection/app/object?filter={filter}", ID = "9091d5d2-df6a-fe55-b4b7-d95a083f9d92", Method = HTTPMethod.POST, Public = true)]
        Selection CreateSelectionByType(string filter = null);
        [RESTMethod(URITemplate = "/selection/{id}/app/object/synthetic?filter={filter}", ID = "80e85a8b-190d-274b-1d33-700270b4dc6d", BodyParameter = "item", Method = HTTPMethod.PUT, Public = true)]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
        /// <summary>
        /// DELETE on the same path and filter query that GetAllAsCondensedBySelection reads with
        /// GET.
        /// </summary>
        [RESTMethod(URITemplate = "/selection/{id}/app/object?filter={filter}", ID = "0bd3d491-ba7d-3e55-008f-a7d80628fd4c", Method = HTTPMethod.DELETE, Public = true)]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

/*
 * Declares REST endpoints that read, count, tabulate, update or delete CompositeEvent items scoped
 * to a Selection named by the Guid in the /selection/{id} path. Each of these also takes an
 * optional filter string. Two endpoints work without an existing selection: CreateSelectionByType
 * returns a new Selection built from a filter, and CreateTable builds a Table with no selection
 * id. Both table endpoints take a TableDefinition from the body plus paging and sorting values
 * from the query.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    public interface ICompositeEvent_SelectionTableResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeevent?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "24dfba54-edc2-6576-393b-16ea0de9f6ce")]
        List<CompositeEvent> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeevent/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "7530046e-77fa-b53f-085f-261deb1a4ae1")]
        List<CompositeEvent> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeevent/count?filter={filter}", Public = true, ID = "b8085a66-0770-19cf-49cd-7d1cf98c0f9b")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Returns a SyntheticRootEntity rather than a list; UpdateSelectionBySynthetic takes the
        /// same type back in a PUT to the same path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeevent/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "8fb453a3-986a-6f49-8f19-256b50a3dda8")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// When the query leaves them out, skip and take are 0, sortColumn is null and
        /// orderAscending is true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeevent/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "ea9aa5e1-904b-a9e3-a709-df511419cfed")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/compositeevent/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "b8f8c657-f9ae-4798-3636-9dd00ea9d8e0")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Has no {id} and no body parameter, so only the filter from the query shapes the
        /// Selection it returns.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/compositeevent?filter={filter}", Public = true, ID = "a175809c-1203-84ac-8931-6d25572bf056")]
        Selection CreateSelectionByType(string filter = null);

        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/selection/{id}/compositeevent/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "6bc597db-1eea-c0ae-4767-ee3a06862c5d")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/compositeevent?filter={filter}", Public = true, ID = "105c214d-8bf2-61dd-610c-5de526f66a6e")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

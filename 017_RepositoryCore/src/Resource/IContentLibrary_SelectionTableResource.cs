/*
 * Declares REST endpoints that list, count, tabulate, update or delete ContentLibrary items inside
 * a Selection identified by the Guid in /selection/{id}. An optional filter string narrows each of
 * these further. CreateSelectionByType goes the other way and returns a new Selection from a
 * filter alone, while CreateTable builds a Table without any selection id. The two table methods
 * read a TableDefinition from the body and skip, take, sortColumn and orderAscending from the
 * query.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    public interface IContentLibrary_SelectionTableResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/contentlibrary?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "66a48e1b-6070-7a2d-7b3f-4385d2e04677")]
        List<ContentLibrary> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/contentlibrary/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "73369c23-fee0-9068-e2bf-b88640f4e38d")]
        List<ContentLibrary> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/contentlibrary/count?filter={filter}", Public = true, ID = "d1db9520-c5cb-01ec-d66b-ed21697da5c4")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Returns one SyntheticRootEntity; UpdateSelectionBySynthetic sends that type back through
        /// a PUT on the same path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/contentlibrary/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "ba5fc41b-5e32-d7e8-a10c-ce6cdeedd7ba")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Omitted query values fall back to skip 0, take 0, sortColumn null and orderAscending
        /// true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/contentlibrary/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "50dbb523-d2b5-643b-13e1-8c079a8ccd73")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/contentlibrary/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "a3e97812-6204-4ee7-004e-bc74f335b33a")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Takes neither {id} nor a body, so the query filter alone decides the returned Selection.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/contentlibrary?filter={filter}", Public = true, ID = "84d9b2f2-063f-3a42-df54-a4c322c8cee4")]
        Selection CreateSelectionByType(string filter = null);

        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/selection/{id}/contentlibrary/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "17eb2b5d-bfd5-e82d-b991-6ccff4cbf401")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/contentlibrary?filter={filter}", Public = true, ID = "79c5badc-33a4-437b-230d-5c285a2723b8")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

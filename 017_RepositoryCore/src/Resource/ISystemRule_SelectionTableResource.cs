/*
 * Routes selection and table operations for SystemRule. Most calls name an existing selection by
 * the Guid in /selection/{id}/systemrule. CreateTable and CreateSelectionByType work on the type
 * as a whole. CreateSelectionByType returns a Selection built from an optional filter. The other
 * routes read, count, tabulate, rewrite through a synthetic entity or delete the rules held by a
 * selection id. All routes are Public.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ISystemRule_SelectionTableResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/systemrule?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "d7e45239-c9f9-7821-a0bb-b537b116909d")]
        List<SystemRule> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Same parameters as GetAllAsCondensedBySelection. Only the trailing /full segment tells
        /// the two routes apart.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/systemrule/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "c5e247ac-f790-57b9-a795-872ff5ab87dd")]
        List<SystemRule> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/systemrule/count?filter={filter}", Public = true, ID = "3fa64b7b-8674-1d54-20a8-507a85f073f7")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Returns a SyntheticRootEntity for the selected rules. UpdateSelectionBySynthetic PUTs
        /// that same type back to the same path, so the two serve as a read and write pair.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/systemrule/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "f4182669-8644-96d3-adc9-636b9a3b3e13")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Posts a TableDefinition in the body and builds a Table over all rules, not over a
        /// selection. skip and take default to 0, sortColumn to null, and order is ascending unless
        /// orderAscending is false.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/systemrule/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "3651116f-2f7f-db54-315f-0ed3df893f9b")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Same paging and sorting parameters as CreateTable, plus the selection id. In the C#
        /// signature that id comes after the body parameter.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/systemrule/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "cd636a2c-23c7-cde8-1dc7-2e6fcd5853df")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Posts with no body, so the filter in the query is the only input to the new selection.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/systemrule?filter={filter}", Public = true, ID = "70795384-b483-225c-6177-002efe52600a")]
        Selection CreateSelectionByType(string filter = null);

        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/selection/{id}/systemrule/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "52770844-c2f0-bece-3670-34999c24784a")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// Takes no body and returns nothing. The optional filter narrows the selected rules the
        /// call applies to.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/systemrule?filter={filter}", Public = true, ID = "f52cf7a7-5fae-ffa3-e154-3c79e03692c4")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

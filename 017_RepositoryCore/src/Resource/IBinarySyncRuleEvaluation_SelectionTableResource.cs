/*
 * Declares the REST operations that read BinarySyncRuleEvaluation items through a selection, build
 * tables of them and create a selection for their type. Each method's RESTMethod attribute sets
 * the HTTP verb, a route template whose placeholders name the method's parameters, and an
 * operation ID. Reads are GETs under /selection/{id}/binarysyncruleevaluation. Table building and
 * selection creation are POSTs.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface IBinarySyncRuleEvaluation_SelectionTableResource
    {
        /// <summary>
        /// Same route and parameters as GetAllBySelection except for the /full suffix, and it
        /// returns the same list type.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarysyncruleevaluation?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "faeebbee-1385-8865-0544-0ecd2db4341a")]
        List<BinarySyncRuleEvaluation> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarysyncruleevaluation/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "519af6ad-b264-b461-e2e0-84ef1bfda28c")]
        List<BinarySyncRuleEvaluation> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// The count route takes only a filter, with no orderby or privileges query value.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarysyncruleevaluation/count?filter={filter}", Public = true, ID = "a7716455-fcb8-ee8f-f74c-f8c186ab4bba")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Returns one SyntheticRootEntity for the selection instead of a list, and it takes a
        /// filter and a privileges flag but no ordering.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/binarysyncruleevaluation/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "d2292c1d-664c-850b-692d-b9e737e57528")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// A POST because the TableDefinition is bound from the body parameter named
        /// tableDefinition. Paging and sorting come from the query string, where skip and take
        /// default to 0 and orderAscending to true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/binarysyncruleevaluation/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "918cc76e-93b0-fdb1-81ef-e9435eaa4d46")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Same query values as CreateTable plus the selection id from the path. The body parameter
        /// comes first in the signature, but it is bound by name.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/binarysyncruleevaluation/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "9c23a914-17bd-fe17-e576-4ee10eaa6ee2")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// A POST with no body, so the optional filter is the only input.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/binarysyncruleevaluation?filter={filter}", Public = true, ID = "b18988b6-ae9d-32c9-c9fa-94a4df4ea122")]
        Selection CreateSelectionByType(string filter = null);
    }
}

/*
 * Declares the REST operations that act on CompositeEventRuleOperational items through a
 * selection. Items can be listed, counted, read as a synthetic entity, updated through it and
 * deleted. Tables can be built with or without a selection, and a selection can be created for the
 * type. Each attribute gives the verb, a route whose placeholders match the parameter names, and
 * an operation ID. Body-carrying operations name their parameter in BodyParameter.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ICompositeEventRuleOperational_SelectionTableResource
    {
        /// <summary>
        /// Differs from GetAllBySelection only by the /full suffix, and both return the same list
        /// type.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeeventruleoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "729e9cf7-2351-c765-31c9-a083bbdbbae4")]
        List<CompositeEventRuleOperational> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeeventruleoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "565d71c2-7272-afb3-30a7-0442dc3b24f9")]
        List<CompositeEventRuleOperational> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Takes the selection id and a filter, with no ordering or privileges flag.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeeventruleoperational/count?filter={filter}", Public = true, ID = "955da57e-5172-c655-afdb-cdcc2c96fb59")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// GET on the synthetic route that UpdateSelectionBySynthetic below targets with PATCH.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeeventruleoperational/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "0b71f6f4-ba3e-79cb-0476-f8500e5acdb8")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// A POST because the TableDefinition comes in the body. Skip and take default to 0, and
        /// orderAscending to true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeeventruleoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "2d738fe4-824d-d0c6-b1a1-bd318bc7e353")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Like CreateTable, but scoped by the selection id from the path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/compositeeventruleoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "8808f2b4-70a6-9391-409b-145971d19d71")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// A POST with no body, where the optional filter is the only input.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/compositeeventruleoperational?filter={filter}", Public = true, ID = "036e84a6-3cf5-9828-a1dd-2cc554988151")]
        Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Sends a SyntheticRootEntity body to the synthetic route with an optional filter.
        /// CanPartialUpdate is not set, and nothing is returned.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PATCH, URITemplate = "/selection/{id}/compositeeventruleoperational/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "6235d031-cd66-1aa4-caec-d166e094caf6")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// Deletes by selection id and optional filter, with no body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/compositeeventruleoperational?filter={filter}", Public = true, ID = "971b081b-9cd3-9bf7-c72e-a14af4cf4b24")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

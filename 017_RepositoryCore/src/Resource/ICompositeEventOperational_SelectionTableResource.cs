/*
 * Declares the REST operations that act on CompositeEventOperational items through a selection.
 * Items can be listed, counted, read as one synthetic entity, updated through that entity and
 * deleted. Tables can be built for all items or for a selection, and a selection can be created
 * for the type. Route placeholders name the method parameters, and body-carrying operations name
 * their parameter in BodyParameter.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ICompositeEventOperational_SelectionTableResource
    {
        /// <summary>
        /// Differs from GetAllBySelection only by the /full suffix, and both return the same list
        /// type.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeeventoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "4c219e34-3f2d-841c-aa39-ac2376d499fc")]
        List<CompositeEventOperational> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeeventoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "9b3efb6d-a477-715e-a6b0-945bfa43570e")]
        List<CompositeEventOperational> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// The count route takes the selection id and a filter but no ordering or privileges flag.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeeventoperational/count?filter={filter}", Public = true, ID = "4896e5da-f6d7-072d-5f98-35521e63169a")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// The route /selection/{id}/compositeeventoperational/synthetic is also the target of
        /// UpdateSelectionBySynthetic below, with GET here and PATCH there.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/compositeeventoperational/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "7a7bcc45-a6e2-aa86-ed84-6526af7d5b77")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Table building is a POST because the TableDefinition travels in the body. Skip and take
        /// default to 0, and orderAscending to true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/compositeeventoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "c98e2b56-2e39-776a-ab60-5c82ad55e93d")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Like CreateTable, but scoped by the selection id from the path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/compositeeventoperational/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "4154187d-ed3c-253d-2fe8-e77604a1433e")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// A POST with no body, where the optional filter is the only input.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/compositeeventoperational?filter={filter}", Public = true, ID = "21baad6e-a96e-32cc-a785-9e6406516509")]
        Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Sends a SyntheticRootEntity body to the synthetic route with an optional filter. No
        /// CanPartialUpdate is set here, and nothing is returned.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PATCH, URITemplate = "/selection/{id}/compositeeventoperational/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "c8b7e24f-5cc8-c754-a7be-43eabef5b24e")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// Deletes by selection id and optional filter, with no body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/selection/{id}/compositeeventoperational?filter={filter}", Public = true, ID = "4645bc0e-003c-e95c-aaab-458d114ac9e2")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

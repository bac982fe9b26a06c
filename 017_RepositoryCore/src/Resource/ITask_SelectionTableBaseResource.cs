/*
 * Offers read and table routes for ITask, returned as that interface type. It covers all tasks
 * under /task and a single selection under /selection/{id}/task. There are no count, synthetic,
 * create-selection, update or delete routes here. Every route is Public.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ITask_SelectionTableBaseResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/task?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "69665fa3-0563-e523-9f9b-8aa65035febe")]
        List<ITask> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Only the /full segment distinguishes this route from GetAllAsCondensed. Both take the
        /// same optional filter, orderBy and privileges parameters.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/task/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "eb92316f-1edb-fc83-7006-3181bf72053f")]
        List<ITask> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// The selection id comes from the path. filter, orderBy and appendPrivileges stay optional
        /// in the query.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/task?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "698c4099-0dd9-f8d3-963f-6b864824bef3")]
        List<ITask> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/task/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "8b6c09b6-31f9-afb8-7694-eda57bdf450c")]
        List<ITask> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Posts a TableDefinition and returns a Table over all tasks. skip and take default to 0,
        /// sortColumn to null, and orderAscending to true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/task/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "6c8c2e8b-438f-f652-8af9-b97424e79f95")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Same as CreateTable plus the path selection id, which follows tableDefinition in the
        /// signature.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/task/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "39d66f96-b7c3-4a52-3cee-b01d64e78a07")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
    }
}

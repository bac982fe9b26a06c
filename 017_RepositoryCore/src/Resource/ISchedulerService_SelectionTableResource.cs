/*
 * Declares selection-scoped and table routes for SchedulerService. They list, count or give a
 * synthetic view of the entities in a selection named by a path Guid, build paged tables, create a
 * selection from a filter and write a synthetic view back.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface ISchedulerService_SelectionTableResource
    {
        /// <summary>
        /// Mirrors the crud list route, with the selection id placed in the path before the entity
        /// segment.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/schedulerservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "4b1181f3-1c5e-d5c8-bb07-366d0e1d7063")]
        List<SchedulerService> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/schedulerservice/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "a20d0409-e4be-0de3-496c-df9f4114dd20")]
        List<SchedulerService> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/schedulerservice/count?filter={filter}", Public = true, ID = "91a76111-42a5-16e0-5450-5534daa7ef00")]
        int GetCountBySelection(Guid id, string filter = null);
        /// <summary>
        /// Returns a SyntheticRootEntity rather than a list; UpdateSelectionBySynthetic takes the
        /// same type back in a PUT on the same path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/schedulerservice/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "523e3e8d-a1da-788f-93ed-a3475bbc9433")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        /// <summary>
        /// Unlike the other routes here, this one has no selection id. A direct caller that omits
        /// the optional values gets skip and take of 0, a null sortColumn and orderAscending of
        /// true.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/schedulerservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "41852ef3-5276-b1aa-4f0f-cdea9a16ce49")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        /// <summary>
        /// Takes the same query set as CreateTable, with the table definition in the body and the
        /// selection id in the path.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/schedulerservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "adb53fe4-7b5e-d5d8-b15d-241e5fd9504c")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        /// <summary>
        /// A POST with no body parameter, so the optional filter is its only input.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/schedulerservice?filter={filter}", Public = true, ID = "2a3b420e-687f-1ed4-475f-c4253d81b926")]
        Selection CreateSelectionByType(string filter = null);
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/selection/{id}/schedulerservice/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "5c08fbce-c351-5af9-300c-78c30b61aac5")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
    }
}

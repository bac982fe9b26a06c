/*
 * Declares REST routes that act on ReloadTask records through a selection named by the {id}
 * segment. The routes cover condensed and full lists, count, a synthetic view and its update,
 * paged tables and delete, and each takes an optional filter. CreateSelectionByType is a POST that
 * takes only a filter and returns a Selection. Both table routes post a TableDefinition with skip,
 * take, sortColumn and orderAscending.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    public interface IReloadTask_SelectionTableResource
    {

        /// <summary>
        /// This follows the CRUD list pattern: the bare path is condensed and /full is GetAll.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/reloadtask?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "ce774fb3-7d0b-afe7-65e7-1dda392cc05b")]
        List<ReloadTask> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/reloadtask/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "5b44f93f-3141-94d5-2ff2-21e37ecb8d8d")]
        List<ReloadTask> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/reloadtask/count?filter={filter}", Public = true, ID = "f29889ce-7761-d7bc-e6e8-d5bc43b38bfd")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Returns a single SyntheticRootEntity; UpdateSelectionBySynthetic sends the same type to
        /// the same path with PUT.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.GET, "/selection/{id}/reloadtask/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "f0566517-8969-0cdc-616f-c12c74829d09")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// This table route has no selection prefix; the TableDefinition is the sent value, and
        /// skip and take both default to 0.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/reloadtask/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", "tableDefinition", Public = true, ID = "370658fb-1681-c48b-f881-196d96d73238")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        [RESTMethodAttribute(HTTPMethod.POST, "/selection/{id}/reloadtask/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", "tableDefinition", Public = true, ID = "af53cc4c-80be-a009-b8fb-abcf24d82ae7")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// POST to /selection/reloadtask with no sent parameter.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/selection/reloadtask?filter={filter}", Public = true, ID = "2ee4402a-7c13-0417-ac90-9c02180d1a77")]
        Selection CreateSelectionByType(string filter = null);




        [RESTMethodAttribute(HTTPMethod.PUT, "/selection/{id}/reloadtask/synthetic?filter={filter}", "item", Public = true, ID = "cc273ad5-f85d-9a5a-03ef-3a2e52557f19")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);



        /// <summary>
        /// Returns void, so no count of removed records comes back.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.DELETE, "/selection/{id}/reloadtask?filter={filter}", Public = true, ID = "b7160f86-f80d-f361-477f-d8eab142af63")]
        void DeleteBySelection(Guid id, string filter = null);

    }
}

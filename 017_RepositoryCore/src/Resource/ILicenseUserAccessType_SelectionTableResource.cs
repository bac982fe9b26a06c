using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table REST contract for license user access types, mirroring the access group
    /// contract. Routes under /selection/{id} act on a stored selection. CreateTable and
    /// CreateSelectionByType act on the whole type instead. Table paging uses skip and take, both
    /// defaulting to 0, with sortColumn defaulting to null and orderAscending to true. The
    /// synthetic PATCH replaces the selected collection from header-defined rows and does not set
    /// CanPartialUpdate.
    /// </summary>
    public interface ILicenseUserAccessType_SelectionTableResource
    {
        /// <summary>
        /// Get all items.
        /// </summary>
        /// <param name="id">Selection id</param>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/selection/{id}/license/useraccesstype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "e0b70c4b-ce97-5a5a-3864-cf992bb03c0d")]
        List<LicenseUserAccessType> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items.
        /// </summary>
        /// <param name="id">Selection id</param>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/selection/{id}/license/useraccesstype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "035cf16b-65d4-0c32-118e-be51776ac25a")]
        List<LicenseUserAccessType> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count of all items.
        /// </summary>
        /// <param name="id">Selection id</param>
        /// <param name="filter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = @"/selection/{id}/license/useraccesstype/count?filter={filter}", Public = true, ID = "91df2a54-9739-703b-1efb-a4a0c26c4b7a")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Get all items in synthetic format.
        /// Header contains property definitions.
        /// Body contains items as JSON arrays.
        /// </summary>
        /// <param name="id">Selection id</param>
        /// <param name="filter"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = @"/selection/{id}/license/useraccesstype/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "fe973a2b-f473-b866-98d0-868175d7c28d")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Builds a table over all access types. The tableDefinition body is required, and the
        /// paging and sort values travel as query parameters.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccesstype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "58947921-3be0-e3c6-13b3-aaf7e58975cb")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0,
            string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Selection-scoped table for access types. The selection Guid comes from the path, and the
        /// body still carries the TableDefinition.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/selection/{id}/license/useraccesstype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "96095349-304d-e68b-d465-a3bcee9d67b0")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0,
            string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Creates selection by type.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/selection/license/useraccesstype?filter={filter}", Public = true, ID = "bbb527e9-b088-7930-1875-9fb39f7c286d")]
        Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Updates entire collection by given selection id.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="id"></param>
        /// <param name="filter"></param>
        [RESTMethod(Method = HTTPMethod.Patch, URITemplate = "/selection/{id}/license/useraccesstype/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "fb60377d-8384-1a22-e9f1-7e8cd3fea0dc")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// Deletes collection by given selection id.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filter"></param>
        [RESTMethod(Method = HTTPMethod.Delete, URITemplate = "/selection/{id}/license/useraccesstype?filter={filter}", Public = true, ID = "5ec726cc-d638-06a9-22fc-52bd6f020303")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

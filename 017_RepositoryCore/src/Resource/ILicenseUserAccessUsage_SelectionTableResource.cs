using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table contract for license user access usage. Unlike groups and types, it has
    /// no synthetic PATCH or DeleteBySelection, so selections of usage items can be read, counted
    /// and tabulated but not changed here. CreateSelectionByType is the only selection-creating
    /// endpoint and accepts an optional filter. Table paging defaults to skip and take of 0.
    /// </summary>
    public interface ILicenseUserAccessUsage_SelectionTableResource
    {
        /// <summary>
        /// Get all items.
        /// </summary>
        /// <param name="id">Selection id</param>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/selection/{id}/license/useraccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "6d5bce87-f437-cb5b-cdc8-b67627aa27c9")]
        List<LicenseUserAccessUsage> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items.
        /// </summary>
        /// <param name="id">Selection id</param>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/selection/{id}/license/useraccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "2f7fc323-e1ad-883a-249e-c6295eb25310")]
        List<LicenseUserAccessUsage> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count of all items.
        /// </summary>
        /// <param name="id">Selection id</param>
        /// <param name="filter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = @"/selection/{id}/license/useraccessusage/count?filter={filter}", Public = true, ID = "ea496c7a-e9df-7186-c077-748f169790b3")]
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
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = @"/selection/{id}/license/useraccessusage/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "b8a19379-f84e-8772-dceb-f205020e2d18")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Table over all usage items with an optional filter. The TableDefinition body is
        /// required, and the paging and sort values come from the query.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "51d40a6d-4cee-e275-118e-5b2bb7624725")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0,
            string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Selection-scoped usage table. The selection Guid is taken from the path, after the body
        /// parameter in the signature.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/selection/{id}/license/useraccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "372b9823-de91-726a-6ff5-521bdd8dfd1b")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0,
            string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Creates selection by type.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/selection/license/useraccessusage?filter={filter}", Public = true, ID = "2fbeab95-236c-e80f-64d2-b10c2d3115d0")]
        Selection CreateSelectionByType(string filter = null);
    }
}

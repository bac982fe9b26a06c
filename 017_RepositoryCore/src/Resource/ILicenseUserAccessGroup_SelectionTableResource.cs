using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table REST contract for license user access groups. Most routes are nested
    /// under /selection/{id}, where id is a selection Guid. CreateTable and CreateSelectionByType
    /// are not nested under a selection, so they work across the whole type. The skip and take
    /// table parameters default to 0, and sortColumn defaults to null. orderAscending defaults to
    /// true. UpdateSelectionBySynthetic is a PATCH that takes a SyntheticRootEntity body. Unlike
    /// the crud Update, it does not set CanPartialUpdate. The filter narrows the selection for the
    /// read, update and delete endpoints.
    /// </summary>
    public interface ILicenseUserAccessGroup_SelectionTableResource
    {
        /// <summary>
        /// Get all items.
        /// </summary>
        /// <param name="id">Selection id</param>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/selection/{id}/license/useraccessgroup?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "58edbc06-a0af-7391-afdc-d2eccb25a8b4")]
        List<LicenseUserAccessGroup> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items.
        /// </summary>
        /// <param name="id">Selection id</param>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/selection/{id}/license/useraccessgroup/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "911c0ac3-75a9-f9f5-f05b-374ff2c32d3e")]
        List<LicenseUserAccessGroup> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count of all items.
        /// </summary>
        /// <param name="id">Selection id</param>
        /// <param name="filter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = @"/selection/{id}/license/useraccessgroup/count?filter={filter}", Public = true, ID = "e91d9554-c550-5ef0-8354-73ed6a00a102")]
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
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = @"/selection/{id}/license/useraccessgroup/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "4c5ce8c0-8f5e-d008-a4be-08773514428f")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

        /// <summary>
        /// Builds a table for all access groups, optionally filtered. The TableDefinition body is
        /// required by BodyParameter, and skip, take, sortColumn and orderAscending are passed as
        /// query values.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccessgroup/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "da18ba23-c7da-2d58-22ff-954447028ef6")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0,
            string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Same as CreateTable, but limited to the selection given by the id in the path. The Guid
        /// id comes after the body parameter in the signature.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/selection/{id}/license/useraccessgroup/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "f863a46a-b64c-31bb-b4b9-d38279b4ae84")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0,
            string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Creates selection by type.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/selection/license/useraccessgroup?filter={filter}", Public = true, ID = "330edc58-8803-137c-8a71-be30cef522fe")]
        Selection CreateSelectionByType(string filter = null);

        /// <summary>
        /// Updates entire collection by given selection id.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="id"></param>
        /// <param name="filter"></param>
        [RESTMethod(Method = HTTPMethod.Patch, URITemplate = "/selection/{id}/license/useraccessgroup/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "e909e793-08db-3b81-d892-3384f48bdeb3")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        /// <summary>
        /// Deletes collection by given selection id.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filter"></param>
        [RESTMethod(Method = HTTPMethod.Delete, URITemplate = "/selection/{id}/license/useraccessgroup?filter={filter}", Public = true, ID = "b362ffc8-c435-dfdd-5d6e-cc105129aded")]
        void DeleteBySelection(Guid id, string filter = null);
    }
}

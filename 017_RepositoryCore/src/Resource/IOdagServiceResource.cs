/*
 * Declares the REST contract for ODAG services through a default route, CRUD-style routes and
 * selection-based routes, each bound by a RESTMethod attribute to a verb and a route template. The
 * CRUD interface here lists, counts, previews privileges and patches, but declares no POST create
 * route and no DELETE route. A client creates a selection with CreateSelectionByType and then
 * passes its id to the /selection/{id}/odagservice routes to list, count, build tables or update
 * through a synthetic entity.
 */
using Repository.Domain;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource {
    #region Default
    /// <summary>
    /// A single GET route with no id, taking listEntries, which defaults to true.
    /// </summary>
    public interface IOdagService_DefaultResource
    {
        /// <summary>
        /// Uses the same /odagservice path as GetAllAsCondensed and differs only in its query keys.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagservice?listentries={listEntries}", Public = true, ID = "76b22b25-8646-4837-cf6a-383ce0489561")]
        OdagService GetDefault(bool listEntries = true);
    }
    #endregion

    #region CrudEntity
    public interface IOdagService_CrudResource
    {
        /// <summary>
        /// The path gives the id; appendPrivileges comes from the privileges query key and defaults
        /// to false.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagservice/{id}?privileges={appendPrivileges}", Public = true, ID = "9dcdfabd-e0ba-1d23-5a9c-8ddb32810628")]
        OdagService Get(Guid id, bool appendPrivileges = false);

        [RESTMethod(HTTPMethod.GET, "/odagservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "1f066847-e596-ef29-63ed-9bf6b7794e8e")]
        List<OdagService> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// The /full segment separates this route from GetAllAsCondensed, which takes the same
        /// keys.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagservice/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "206741ec-7d11-e35d-d95a-8e524075db9e")]
        List<OdagService> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// The count takes filter alone.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagservice/count?filter={filter}", Public = true, ID = "24ca41d4-c2df-0d4e-66ec-74e28c70a8e7")]
        int GetCount(string filter = null);

        /// <summary>
        /// The item comes from the body; the default privilegesFilter, 0xffffffff, sets the low 32
        /// bits of the long.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagservice/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "f8f7b600-bf81-22fb-cd64-c2271d6748e9")]
        List<string> PreviewPrivileges(OdagService item, long privilegesFilter = 0xffffffff);

        /// <summary>
        /// A PATCH with CanPartialUpdate = true; item binds to the body and id to the path.
        /// </summary>
        [RESTMethod(HTTPMethod.PATCH, "/odagservice/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "f9b8e7b2-5e4e-e492-3cd7-38c3530ad018")]
        OdagService Update(OdagService item, Guid id, bool appendPrivileges = false);
    }
    #endregion

    #region SelectionTableEntity
    /// <summary>
    /// All routes but CreateTable and CreateSelectionByType read a selection id from the
    /// /selection/{id}/ segment.
    /// </summary>
    public interface IOdagService_SelectionTableResource
    {
        #region Long Form Objects
        /// <summary>
        /// Same query keys as GetAllAsCondensed, scoped by the selection id in the path.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "88a4ec16-237c-cb7b-3e0e-70796ba60ef2")]
        List<OdagService> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagservice/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "ddc81b59-fcf1-bc63-8be5-a5542c0183cb")]
        List<OdagService> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagservice/count?filter={filter}", Public = true, ID = "f0f415e0-2bfd-5def-0124-69cb9e5ee336")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Yields the SyntheticRootEntity type that UpdateSelectionBySynthetic takes as its body.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagservice/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "31955d8a-c5ef-e3c3-3557-3a0b013cf1b0")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        #endregion

        #region Table Inspection
        /// <summary>
        /// TableDefinition is the body; skip and take default to 0 and orderAscending to true.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "037c78ba-44a7-6d5a-d966-b4b6c19dc112")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Like CreateTable, but id, read from the path, limits the table to a selection.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/selection/{id}/odagservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "2c6eeaa1-9ec0-c12b-d684-18454262d36a")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        #endregion

        #region Selection By Type
        // POST Create a new ODAG Service selection      
        /// <summary>Create a new odagservice selection to use in a subsequent synthetic or table query.</summary>
        /// <param name="filter">Optional filter to apply.</param>
        [RESTMethod(HTTPMethod.POST, "/selection/odagservice?filter={filter}", Public = true, ID = "bed6cdfd-a0ce-2b0c-c807-2fbe9ae27598")]
        Selection CreateSelectionByType(string filter = null);

        // PATCH Update the selection      
        [RESTMethod(HTTPMethod.PATCH, "/selection/{id}/odagservice/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "aa7e11f0-0b04-e5bd-e16c-962e6ce58073")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);
        #endregion
    }
    #endregion

}

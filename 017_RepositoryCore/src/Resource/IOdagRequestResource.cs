/*
 * Declares the REST contract for ODAG requests, split into a default route, CRUD routes and
 * selection-based routes. Each method carries a RESTMethod attribute giving its HTTP verb, its
 * route template and, for POST and PATCH, the parameter that receives the body. Query placeholders
 * such as {filter} or {appendPrivileges} name method parameters with C# defaults. To work over a
 * set of requests, a client creates a selection with CreateSelectionByType and then uses that
 * selection's id in the /selection/{id}/odagrequest routes for listing, counting, tables,
 * synthetic updates and deletion.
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
    /// Has a single GET route with no id; listEntries defaults to true.
    /// </summary>
    public interface IOdagRequest_DefaultResource
    {
        /// <summary>
        /// Same path as GetAllAsCondensed, told apart only by the listentries query key.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagrequest?listentries={listEntries}", Public = true, ID = "91b837b5-6c49-a2c7-6e3d-051ea936e7d0")]
        OdagRequest GetDefault(bool listEntries = true);
    }
    #endregion

    #region CrudEntity
    public interface IOdagRequest_CrudResource
    {
        /// <summary>
        /// The id is taken from the path; privileges are appended only when appendPrivileges is
        /// true, which is off by default.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagrequest/{id}?privileges={appendPrivileges}", Public = true, ID = "1cc22dae-2487-5463-e223-d79c486f85f1")]
        OdagRequest Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Condensed listing; GetAll below takes the same keys under /full.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagrequest?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "6a76cac1-1132-dd0a-3c95-3ffb5478f26b")]
        List<OdagRequest> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(HTTPMethod.GET, "/odagrequest/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "6e3741d3-80e4-3d09-e32b-c072efc01b71")]
        List<OdagRequest> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Only filter applies here; the result is a plain int count.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagrequest/count?filter={filter}", Public = true, ID = "aa33e48f-b53a-df03-1bf8-0328c8694202")]
        int GetCount(string filter = null);

        /// <summary>
        /// The request body binds to item, while the privileges query key binds to
        /// appendPrivileges.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagrequest?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "52ec3309-92b2-a895-4761-181c5fa5c858")]
        OdagRequest Add(OdagRequest item, bool appendPrivileges = false);

        /// <summary>
        /// The body binds to the items list; the /many segment separates this route from Add's.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagrequest/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "803f961f-0cb2-f822-b136-27dea27a2239")]
        List<OdagRequest> AddMany(List<OdagRequest> items, bool appendPrivileges = false);

        /// <summary>
        /// POSTs an item in the body and returns a bool; there is no id in the route.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagrequest/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "c9ee9ec9-4910-9f38-2c83-a09b263b4946")]
        bool PreviewCreatePrivilege(OdagRequest item);
        
        /// <summary>
        /// The default privilegesFilter of 0xffffffff is a long with the low 32 bits set; the
        /// result is a list of strings.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagrequest/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "1668feb0-1d15-c474-4737-d56bb4b93c96")]
        List<string> PreviewPrivileges(OdagRequest item, long privilegesFilter = 0xffffffff);

        /// <summary>
        /// CanPartialUpdate = true is set on this PATCH; the body fills item and the path fills id.
        /// </summary>
        [RESTMethod(HTTPMethod.PATCH, "/odagrequest/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "d443026b-100f-44df-9966-029fdcc0c124")]
        OdagRequest Update(OdagRequest item, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Path id only: no body, no query keys and no return value.
        /// </summary>
        [RESTMethod(HTTPMethod.DELETE, "/odagrequest/{id}", Public = true, ID = "84c61770-892f-ba48-eee3-7959e84e2409")]
        void Delete(Guid id);
    }
    #endregion

    #region SelectionTableEntity
    /// <summary>
    /// Routes here take a selection id in a /selection/{id}/ segment, apart from CreateTable and
    /// CreateSelectionByType, which have none.
    /// </summary>
    public interface IOdagRequest_SelectionTableResource
    {
        #region Long Form Objects
        /// <summary>
        /// Mirrors GetAllAsCondensed, with id naming the selection rather than a request.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagrequest?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "4315770f-7536-2d26-bb0c-bd4d31a7aab6")]
        List<OdagRequest> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagrequest/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "a38cbc5a-ba9d-7f31-235e-133d509b0029")]
        List<OdagRequest> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Count within a selection, narrowed further by the optional filter.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagrequest/count?filter={filter}", Public = true, ID = "19cfe586-4c6b-ba72-30df-f9b358c948b5")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// The SyntheticRootEntity returned here has the same type as the body of
        /// UpdateSelectionBySynthetic.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagrequest/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "68395251-67aa-1afc-bafe-4f3a495cc607")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        #endregion

        #region Table Inspection
        /// <summary>
        /// The body is the TableDefinition; paging defaults are skip 0 and take 0, with ascending
        /// order and no sort column.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagrequest/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "389ffe60-8a4d-a123-aaf6-1db14a506666")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Selection-scoped table; id sits after tableDefinition in the signature although it is
        /// read from the path.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/selection/{id}/odagrequest/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "e4eced80-c778-ad82-2705-01ca75062e64")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        #endregion

        #region Selection By Type
        // POST Create a new ODAG Request selection      
        /// <summary>Create a new odagrequest selection to use in a subsequent synthetic or table query.</summary>
        /// <param name="filter">Optional filter to apply.</param>
        [RESTMethod(HTTPMethod.POST, "/selection/odagrequest?filter={filter}", Public = true, ID = "bbb76aed-ce37-9deb-54ba-32ce058be600")]
        Selection CreateSelectionByType(string filter = null);

        // PATCH Update the selection      
        [RESTMethod(HTTPMethod.PATCH, "/selection/{id}/odagrequest/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "ad35c337-9555-a7a8-734a-5df9553c077a")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        // DELETE Clears the selection
        [RESTMethod(HTTPMethod.DELETE, "/selection/{id}/odagrequest?filter={filter}", Public = true, ID = "c20fcb50-b47d-23bb-5a09-215a904d1ef7")]
        void DeleteBySelection(Guid id, string filter = null);
        #endregion
    }
    #endregion

}

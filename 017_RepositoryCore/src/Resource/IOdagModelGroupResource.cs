/*
 * Declares the REST contract for ODAG model groups as three interfaces. The RESTMethod attribute
 * on each method binds it to an HTTP verb and a route template, and each {placeholder} in a route
 * names a parameter of that method. The default interface returns one OdagModelGroup without
 * taking an id. The CRUD interface reads, counts, creates, previews privileges for, patches and
 * deletes entities. The selection interface works over a server-side selection: a client first
 * calls CreateSelectionByType, then passes the returned selection's id into the /selection/{id}/
 * routes to list, count, tabulate, update through a synthetic entity or delete by it.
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
    /// Its one route takes no id, and its only input, listEntries, defaults to true.
    /// </summary>
    public interface IOdagModelGroup_DefaultResource
    {
        /// <summary>
        /// Shares the /odagmodelgroup path with GetAllAsCondensed; the two routes differ only in
        /// their query keys (listentries versus filter, orderby and privileges).
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagmodelgroup?listentries={listEntries}", Public = true, ID = "201a5c91-e462-bcbf-9b52-a2ea55e9e20b")]
        OdagModelGroup GetDefault(bool listEntries = true);
    }
    #endregion

    #region CrudEntity
    public interface IOdagModelGroup_CrudResource
    {
        /// <summary>
        /// The id comes from the path segment and appendPrivileges from the privileges query key,
        /// false by default.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagmodelgroup/{id}?privileges={appendPrivileges}", Public = true, ID = "1fb996be-bd80-b775-3425-5f199228844d")]
        OdagModelGroup Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Takes the same query keys as GetAll and differs from it only by lacking the /full path
        /// segment.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagmodelgroup?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "fa9875f4-0870-9124-a27c-de8fae8108d0")]
        List<OdagModelGroup> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// The /full segment keeps this route apart from GetAllAsCondensed; filter and orderBy pass
        /// through as plain strings and are null when not given.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagmodelgroup/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "8f5042ac-538f-fa74-aef2-0937f1d50494")]
        List<OdagModelGroup> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Accepts only filter, since the result is a bare int with nothing to order or attach
        /// privileges to.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/odagmodelgroup/count?filter={filter}", Public = true, ID = "9143c317-52f8-a75f-618f-d9a8a20dc7b1")]
        int GetCount(string filter = null);

        /// <summary>
        /// BodyParameter names item, so the request body binds to that parameter while
        /// appendPrivileges still comes from the query string.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagmodelgroup?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "a564effe-48c8-5369-41d7-5073b16ff6df")]
        OdagModelGroup Add(OdagModelGroup item, bool appendPrivileges = false);

        /// <summary>
        /// Bulk form of Add: the body binds to the items list, and the /many segment keeps this
        /// route off Add's path.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagmodelgroup/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "cc04ffe3-e064-deab-9027-01b216c0bba7")]
        List<OdagModelGroup> AddMany(List<OdagModelGroup> items, bool appendPrivileges = false);

        /// <summary>
        /// Takes no id or query keys; the whole item travels in the body and a bool comes back.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagmodelgroup/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "bcfac12e-e760-e1ef-ac7a-0aa9bf024c15")]
        bool PreviewCreatePrivilege(OdagModelGroup item);
        
        /// <summary>
        /// privilegesFilter is a long whose default, 0xffffffff, sets all 32 low bits and none of
        /// the high ones; the answer is a list of strings.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagmodelgroup/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "9762a6a1-1baf-7737-8876-d1fad2109caf")]
        List<string> PreviewPrivileges(OdagModelGroup item, long privilegesFilter = 0xffffffff);

        /// <summary>
        /// PATCH with CanPartialUpdate = true: item binds to the body and id to the path, so the
        /// two travel separately.
        /// </summary>
        [RESTMethod(HTTPMethod.PATCH, "/odagmodelgroup/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "f307295f-f926-8413-f6ad-ffa5ab026ab7")]
        OdagModelGroup Update(OdagModelGroup item, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Takes no body and no query keys, only the id from the path, and returns nothing.
        /// </summary>
        [RESTMethod(HTTPMethod.DELETE, "/odagmodelgroup/{id}", Public = true, ID = "677d38dd-b394-58bd-7d99-94cb6520b889")]
        void Delete(Guid id);
    }
    #endregion

    #region SelectionTableEntity
    /// <summary>
    /// Every route here except CreateTable and CreateSelectionByType takes a selection id from a
    /// /selection/{id}/ path segment.
    /// </summary>
    public interface IOdagModelGroup_SelectionTableResource
    {
        #region Long Form Objects
        /// <summary>
        /// Selection-scoped twin of GetAllAsCondensed with the same query keys; here id names the
        /// selection in the path.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagmodelgroup?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "e6f3f3f2-9058-eb80-701b-bc557252f2a7")]
        List<OdagModelGroup> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Full-object counterpart of GetAllAsCondensedBySelection, told apart by the trailing
        /// /full segment.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagmodelgroup/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "7a764162-1e23-2834-8e91-bb8e179d8bc9")]
        List<OdagModelGroup> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagmodelgroup/count?filter={filter}", Public = true, ID = "998d9316-201e-8887-9905-42670e329ccd")]
        int GetCountBySelection(Guid id, string filter = null);

        /// <summary>
        /// Returns a SyntheticRootEntity, the same type that UpdateSelectionBySynthetic accepts as
        /// its body for the same selection id.
        /// </summary>
        [RESTMethod(HTTPMethod.GET, "/selection/{id}/odagmodelgroup/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "ecae3fe4-76b1-bdee-bc8b-a376631bc441")]
        SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);
        #endregion

        #region Table Inspection
        /// <summary>
        /// The TableDefinition is the body; skip and take default to 0, sortColumn to null and
        /// orderAscending to true, and no selection id is involved.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/odagmodelgroup/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "b6e084c8-988c-51b5-a72f-434bde3d2f82")]
        Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

        /// <summary>
        /// Same as CreateTable but scoped to a selection; id follows tableDefinition in the
        /// parameter list even though it comes from the path.
        /// </summary>
        [RESTMethod(HTTPMethod.POST, "/selection/{id}/odagmodelgroup/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "b202cb29-54aa-dd0c-57e3-fae0f8ad1398")]
        Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        #endregion

        #region Selection By Type
        // POST Create a new ODAG Model Group selection      
        /// <summary>Create a new odagmodelgroup selection to use in a subsequent synthetic or table query.</summary>
        /// <param name="filter">Optional filter to apply.</param>
        [RESTMethod(HTTPMethod.POST, "/selection/odagmodelgroup?filter={filter}", Public = true, ID = "165e730a-8538-5263-e0f2-66e688658f79")]
        Selection CreateSelectionByType(string filter = null);

        // PATCH Update the selection      
        [RESTMethod(HTTPMethod.PATCH, "/selection/{id}/odagmodelgroup/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "dcfc0c56-b4f7-c927-774c-b234fbb737b8")]
        void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

        // DELETE Clears the selection
        [RESTMethod(HTTPMethod.DELETE, "/selection/{id}/odagmodelgroup?filter={filter}", Public = true, ID = "a88b5e8f-1332-792f-2378-a50a47532b7c")]
        void DeleteBySelection(Guid id, string filter = null);
        #endregion
    }
    #endregion

}

/*
 * Declares the REST contract for reading AppContentQuota records through a selection given by a
 * Guid, building tables from them, creating a selection, and writing a synthetic root back. Each
 * method is tied by its RESTMethod attribute to an HTTP verb and a URI template whose placeholders
 * mirror the parameter names. Optional query values default to null, false, 0 or true. The GET and
 * PUT at /selection/{id}/appcontentquota/synthetic form the read and write pair for a
 * SyntheticRootEntity. The paths here use the single segment appcontentquota rather than an
 * /app/... prefix.
 */
namespace Repository.Core.Resource
{
    using Garvovex.Sense.Common.Communication;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using Garvovex.Sense.Communication;
    using System;
    using System.Collections.Generic;
    using global::Repository.Domain.Model;
    using global::Repository.Domain.Repository;

    public interface IAppContentQuota_SelectionTableResource {
        /// <summary>
        /// The query key orderby is lowercase while the placeholder and parameter are orderBy, and
        /// the key privileges feeds the bool appendPrivileges.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/appcontentquota?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "fa78228c-af01-647c-c76e-327f8b1336d7")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppContentQuota> GetAllAsCondensedBySelection(
            System.Guid id, 
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// Same signature and result type as GetAllAsCondensedBySelection; only the trailing /full
        /// segment tells the two routes apart.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/appcontentquota/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "05f8390b-47b1-ea41-a9ba-68ebd202d63e")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppContentQuota> GetAllBySelection(
            System.Guid id, 
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/appcontentquota/count?filter={filter}", Public = true, ID = "aaa10243-30da-8684-d251-87201a250e52")]
        int GetCountBySelection(
            System.Guid id, 
            string filter = null);
        /// <summary>
        /// Takes no orderBy, unlike the list routes, and returns a single SyntheticRootEntity
        /// rather than a list.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/appcontentquota/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "e2290d75-309d-4b8f-ab79-b7b66582ea93")]
        global::Repository.Domain.Model.SyntheticRootEntity GetSyntheticBySelection(
            System.Guid id, 
            string filter = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// The route has no {id}, so it is not scoped by a selection, and the request body binds to
        /// tableDefinition.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/appcontentquota/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "e7420f21-48c4-e38b-15c8-9676ad70d116")]
        global::Repository.Domain.Model.Table CreateTable(
            global::Repository.Domain.Model.TableDefinition tableDefinition, 
            string filter = null, 
            int skip = 0, 
            int take = 0, 
            string sortColumn = null, 
            bool orderAscending = true);
        /// <summary>
        /// Adds the selection id from the path to CreateTable's parameters; tableDefinition stays
        /// first and is still the body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/appcontentquota/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "1ee7c150-3bec-31c5-1d5b-7ca24874f949")]
        global::Repository.Domain.Model.Table CreateTableBySelection(
            global::Repository.Domain.Model.TableDefinition tableDefinition, 
            System.Guid id, 
            string filter = null, 
            int skip = 0, 
            int take = 0, 
            string sortColumn = null, 
            bool orderAscending = true);
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/appcontentquota?filter={filter}", Public = true, ID = "75c21cd5-bc8e-4d07-f30c-2f239a0ad4e1")]
        global::Repository.Domain.Model.Selection CreateSelectionByType(
            string filter = null);
        /// <summary>
        /// Shares its path with GetSyntheticBySelection but takes no privileges flag and returns
        /// nothing; the body binds to item.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/selection/{id}/appcontentquota/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID = "a73c8772-03e9-f022-32ac-dfb01735024c")]
        void UpdateSelectionBySynthetic(
            global::Repository.Domain.Model.SyntheticRootEntity item, 
            System.Guid id, 
            string filter = null);
    }
}

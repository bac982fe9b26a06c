/*
 * Declares the public REST contract for reading AppInternal records through a selection given by a
 * Guid, counting them, fetching a synthetic root, building tables with or without a selection, and
 * creating a selection from a type filter. Optional query values default to null, false, 0 or
 * true. Unlike the AppContentQuota contract, it offers no route for writing a synthetic root.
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

    public interface IAppInternal_SelectionTableResource {
        /// <summary>
        /// The query key orderby is lowercase while the placeholder and parameter are orderBy;
        /// privileges feeds appendPrivileges.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/internal?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "ddc3c151-47f4-f68e-cd92-86dc0d7c8149")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppInternal> GetAllAsCondensedBySelection(
            System.Guid id, 
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// Identical in signature to GetAllAsCondensedBySelection; only the /full segment separates
        /// the two routes.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/internal/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "d55d33c0-9fc9-c747-dffb-42629e3b9b9d")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppInternal> GetAllBySelection(
            System.Guid id, 
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// A count takes just the selection id and a filter, with no ordering or privileges flag.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/internal/count?filter={filter}", Public = true, ID = "536250bd-d6a9-0a39-2c16-a30bed831918")]
        int GetCountBySelection(
            System.Guid id, 
            string filter = null);
        /// <summary>
        /// Yields a single SyntheticRootEntity rather than a list, and takes no orderBy.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/internal/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "245bf2ed-5d4d-74c0-95ce-893c039d056e")]
        global::Repository.Domain.Model.SyntheticRootEntity GetSyntheticBySelection(
            System.Guid id, 
            string filter = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// The path has no {id}, so this table is not scoped by a selection; tableDefinition is the
        /// body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/app/internal/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "f915ddfc-7b1c-3c3b-1f2f-b62cbe810117")]
        global::Repository.Domain.Model.Table CreateTable(
            global::Repository.Domain.Model.TableDefinition tableDefinition, 
            string filter = null, 
            int skip = 0, 
            int take = 0, 
            string sortColumn = null, 
            bool orderAscending = true);
        /// <summary>
        /// CreateTable's parameters plus the selection id from the path; tableDefinition stays
        /// first and is bound to the body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/app/internal/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "8dd52840-bd58-6907-bf35-5c9a9ac50885")]
        global::Repository.Domain.Model.Table CreateTableBySelection(
            global::Repository.Domain.Model.TableDefinition tableDefinition, 
            System.Guid id, 
            string filter = null, 
            int skip = 0, 
            int take = 0, 
            string sortColumn = null, 
            bool orderAscending = true);
        /// <summary>
        /// POST with no body parameter; the optional filter is the only input and a Selection is
        /// returned.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/app/internal?filter={filter}", Public = true, ID = "d6a621c6-3868-5bde-eb97-1a2906d4428e")]
        global::Repository.Domain.Model.Selection CreateSelectionByType(
            string filter = null);
    }
}

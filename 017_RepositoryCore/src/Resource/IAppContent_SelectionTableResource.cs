/*
 * Declares the public REST contract for reading AppContent through a selection given by a Guid,
 * counting it, fetching a synthetic root, building tables with or without a selection, and
 * creating a selection from a type filter. Optional query values default to null, false, 0 or
 * true. Unlike the AppContentQuota contract, this one has no route that writes a synthetic root
 * back.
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

    public interface IAppContent_SelectionTableResource {
        /// <summary>
        /// The query key orderby is lowercase while the placeholder and parameter are orderBy; the
        /// privileges key feeds appendPrivileges.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/content?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "71f7e206-550f-dd35-5c4f-77d105bc45fe")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppContent> GetAllAsCondensedBySelection(
            System.Guid id, 
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// Same signature as GetAllAsCondensedBySelection; only the /full segment separates the two
        /// routes.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/content/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "9362524a-8525-9751-607f-17f9a6efc858")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppContent> GetAllBySelection(
            System.Guid id, 
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// Takes only the selection id and a filter; neither ordering nor a privileges flag is part
        /// of a count.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/content/count?filter={filter}", Public = true, ID = "c2568e00-9e0f-2f17-8797-9be75a5c0442")]
        int GetCountBySelection(
            System.Guid id, 
            string filter = null);
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/content/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "e82f4d48-cc2b-bd1a-f1a8-eccf574be358")]
        global::Repository.Domain.Model.SyntheticRootEntity GetSyntheticBySelection(
            System.Guid id, 
            string filter = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// Has no {id} in its path, so it is not tied to a selection; the body binds to
        /// tableDefinition.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/app/content/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "96811d2d-a7ff-3f22-3b9f-0254002d421e")]
        global::Repository.Domain.Model.Table CreateTable(
            global::Repository.Domain.Model.TableDefinition tableDefinition, 
            string filter = null, 
            int skip = 0, 
            int take = 0, 
            string sortColumn = null, 
            bool orderAscending = true);
        /// <summary>
        /// Takes the same query parameters as CreateTable plus the selection id from the path;
        /// tableDefinition stays first and is bound to the body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/app/content/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "5701acf6-fb60-bf1d-4b34-5574b4d6e852")]
        global::Repository.Domain.Model.Table CreateTableBySelection(
            global::Repository.Domain.Model.TableDefinition tableDefinition, 
            System.Guid id, 
            string filter = null, 
            int skip = 0, 
            int take = 0, 
            string sortColumn = null, 
            bool orderAscending = true);
        /// <summary>
        /// POST with no body parameter: the only input is the optional filter, and the result is a
        /// Selection.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/app/content?filter={filter}", Public = true, ID = "9b010566-0dbb-5aff-9ce1-5a0a06ae5b0a")]
        global::Repository.Domain.Model.Selection CreateSelectionByType(
            string filter = null);
    }
}

/*
 * Declares the public REST contract for reading AppDataSegment records through a selection given
 * by a Guid, counting them, fetching a synthetic root, building tables with or without a
 * selection, and creating a selection from a type filter. Optional query values default to null,
 * false, 0 or true. There is no route here that writes a synthetic root back.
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

    public interface IAppDataSegment_SelectionTableResource {
        /// <summary>
        /// The lowercase query key orderby feeds the orderBy parameter, and the key privileges
        /// feeds appendPrivileges.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/datasegment?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "7dc36474-a6d9-22ea-12ed-d08c78b688af")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppDataSegment> GetAllAsCondensedBySelection(
            System.Guid id, 
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// Same parameters and result as GetAllAsCondensedBySelection; the trailing /full is the
        /// only difference in the route.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/datasegment/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "6d01548b-3714-2487-cedc-5f93684e60b6")]
        System.Collections.Generic.List<global::Repository.Domain.Model.AppDataSegment> GetAllBySelection(
            System.Guid id, 
            string filter = null, 
            string orderBy = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// Only the selection id and an optional filter shape the count; there is no ordering or
        /// privileges flag.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/datasegment/count?filter={filter}", Public = true, ID = "95e6b9b4-7e7f-8494-a8cb-c3d834160ff1")]
        int GetCountBySelection(
            System.Guid id, 
            string filter = null);
        /// <summary>
        /// Returns one SyntheticRootEntity for the selection and accepts no orderBy, unlike the
        /// list routes.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/selection/{id}/app/datasegment/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID = "90373de6-75e0-c762-a865-2feb1080ba03")]
        global::Repository.Domain.Model.SyntheticRootEntity GetSyntheticBySelection(
            System.Guid id, 
            string filter = null, 
            bool appendPrivileges = false);
        /// <summary>
        /// No {id} appears in this path, so the table is built without a selection; the body binds
        /// to tableDefinition.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/app/datasegment/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "5b0fd0df-ca40-85ef-d78e-a7b010823594")]
        global::Repository.Domain.Model.Table CreateTable(
            global::Repository.Domain.Model.TableDefinition tableDefinition, 
            string filter = null, 
            int skip = 0, 
            int take = 0, 
            string sortColumn = null, 
            bool orderAscending = true);
        /// <summary>
        /// Extends CreateTable with the selection id from the path; tableDefinition remains the
        /// first parameter and the body.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/{id}/app/datasegment/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID = "b8fd030c-bb5e-d4fc-bc34-57a714e855c6")]
        global::Repository.Domain.Model.Table CreateTableBySelection(
            global::Repository.Domain.Model.TableDefinition tableDefinition, 
            System.Guid id, 
            string filter = null, 
            int skip = 0, 
            int take = 0, 
            string sortColumn = null, 
            bool orderAscending = true);
        /// <summary>
        /// POST without a body parameter: an optional filter is the sole input, and a Selection
        /// comes back.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/selection/app/datasegment?filter={filter}", Public = true, ID = "e4c9f622-1208-c424-a02a-b3ef73c7e3f7")]
        global::Repository.Domain.Model.Selection CreateSelectionByType(
            string filter = null);
    }
}

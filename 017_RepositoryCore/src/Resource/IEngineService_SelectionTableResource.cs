/*
 * Exposes engine services through selections and tables. Each {id}-based route scopes listing,
 * counting, synthetic-view reading and table building to the selection with that Guid, while
 * CreateTable covers the whole type. CreateSelectionByType posts only a filter and returns a
 * Selection. UpdateSelectionBySynthetic writes a SyntheticRootEntity back through the same
 * synthetic path that GetSyntheticBySelection reads.
 */
namespace Repository.Core.Resource {
    using System;
    using System.Collections.Generic;
    using System.Security.Principal;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    
    
    public interface IEngineService_SelectionTableResource {
        /// <summary>
        /// The template literal is cut inside the {appendPrivileges} placeholder. The + joins it
        /// back into one constant, so both halves must change together.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/engineservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileg" +
            "es}", Public=true, ID="7aacf9ce-69de-289b-dbd8-d40dacf45337")]
        System.Collections.Generic.List<global::Repository.Domain.Model.EngineService> GetAllAsCondensedBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/engineservice/full?filter={filter}&orderby={orderBy}&privileges={appendPri" +
            "vileges}", Public=true, ID="96a9bffe-6e83-c4f8-a574-01538f6e2106")]
        System.Collections.Generic.List<global::Repository.Domain.Model.EngineService> GetAllBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/engineservice/count?filter={filter}", Public=true, ID="17cc7d8e-c38a-a717-3" +
            "be5-105e3b9f50aa")]
        int GetCountBySelection(System.Guid id, string filter = null);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/engineservice/synthetic?filter={filter}&privileges={appendPrivileges}", Public=true, ID="4dd735c9" +
            "-1b60-1306-c5c9-436f30c03248")]
        global::Repository.Domain.Model.SyntheticRootEntity GetSyntheticBySelection(System.Guid id, string filter = null, bool appendPrivileges = false);
        
        /// <summary>
        /// CreateTable carries no selection id and its path sits outside /selection;
        /// CreateTableBySelection below adds the id. Both read paging and sort settings from the
        /// query string and the TableDefinition from the body.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/engineservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderA" +
            "scending={orderAscending}", BodyParameter="tableDefinition", Public=true, ID="c57f999b-f26b-6319-9c1f-a07d69918a10")]
        global::Repository.Domain.Model.Table CreateTable(global::Repository.Domain.Model.TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/selection/{id}/engineservice/table?filter={filter}&skip={skip}&take={take}&sortColumn={s" +
            "ortColumn}&orderAscending={orderAscending}", BodyParameter="tableDefinition", Public=true, ID="7c77f905-d3f3-52f6-80a7-3f3a5433b00f")]
        global::Repository.Domain.Model.Table CreateTableBySelection(global::Repository.Domain.Model.TableDefinition tableDefinition, System.Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        
        /// <summary>
        /// This POST has no BodyParameter, so the filter in the query string is its only input.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/selection/engineservice?filter={filter}", Public=true, ID="ae71a0c7-8791-8cab-bca2-824ae17a53e6")]
        global::Repository.Domain.Model.Selection CreateSelectionByType(string filter = null);
        
        /// <summary>
        /// This PUT shares the synthetic path with GetSyntheticBySelection. It returns nothing and,
        /// unlike the entity Update routes, sets no CanPartialUpdate.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Put, URITemplate="/selection/{id}/engineservice/synthetic?filter={filter}", BodyParameter="item", Public=true, ID="f8a1ca2b-9a32" +
            "-7bbe-766d-24b59aae5afa")]
        void UpdateSelectionBySynthetic(global::Repository.Domain.Model.SyntheticRootEntity item, System.Guid id, string filter = null);
    }
}

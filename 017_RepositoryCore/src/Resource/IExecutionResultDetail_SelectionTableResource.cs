/*
 * Scopes execution result details to selections: listing, counting, synthetic read and write, and
 * table building, either within the selection named by the {id} Guid or across the whole type.
 * CreateSelectionByType takes only a filter and returns a Selection. DeleteBySelection is a DELETE
 * on the selection path with an optional filter, returning nothing. Apart from the path root and
 * element type, this interface matches the engine service selection interface, with
 * DeleteBySelection as the one added route.
 */
namespace Repository.Core.Resource {
    using System;
    using System.Collections.Generic;
    using System.Security.Principal;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    
    
    public interface IExecutionResultDetail_SelectionTableResource {
        /// <summary>
        /// The template literal is cut inside {appendPrivileges}. The + restores one constant, so
        /// edit both pieces together.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/executionresult/detail?filter={filter}&orderby={orderBy}&privileges={appen" +
            "dPrivileges}", Public=true, ID="004243f0-3587-d911-b903-20247befac35")]
        System.Collections.Generic.List<global::Repository.Domain.Model.ExecutionResultDetail> GetAllAsCondensedBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/executionresult/detail/full?filter={filter}&orderby={orderBy}&privileges={ap" +
            "pendPrivileges}", Public=true, ID="352b12e5-0a46-a06b-e1b3-cb83d519a939")]
        System.Collections.Generic.List<global::Repository.Domain.Model.ExecutionResultDetail> GetAllBySelection(System.Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        /// <summary>
        /// Count takes no orderBy or appendPrivileges, since only filter appears in its template.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/executionresult/detail/count?filter={filter}", Public=true, ID="61100f36-8c8e-8c6" +
            "1-ab6d-ba2cd74d600f")]
        int GetCountBySelection(System.Guid id, string filter = null);
        
        /// <summary>
        /// The synthetic read has filter and appendPrivileges but no orderBy.
        /// UpdateSelectionBySynthetic below PUTs a SyntheticRootEntity to this same path.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/selection/{id}/executionresult/detail/synthetic?filter={filter}&privileges={appendPriv" +
            "ileges}", Public=true, ID="6fc37891-4af9-7e33-cae3-af1df5d5b22d")]
        global::Repository.Domain.Model.SyntheticRootEntity GetSyntheticBySelection(System.Guid id, string filter = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/executionresult/detail/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortCo" +
            "lumn}&orderAscending={orderAscending}", BodyParameter="tableDefinition", Public=true, ID="53f1242d-a441-4544-fc99-a99696ca3864")]
        global::Repository.Domain.Model.Table CreateTable(global::Repository.Domain.Model.TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/selection/{id}/executionresult/detail/table?filter={filter}&skip={skip}&take={take}&so" +
            "rtColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter="tableDefinition", Public=true, ID="79203308-d4aa-1e34-eae6-99a76fb3541c")]
        global::Repository.Domain.Model.Table CreateTableBySelection(global::Repository.Domain.Model.TableDefinition tableDefinition, System.Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);
        
        /// <summary>
        /// With no BodyParameter and no {id}, the query filter is this route's only input.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/selection/executionresult/detail?filter={filter}", Public=true, ID="476631fc-dd15-b78c-c6b4-d1e005dac443")]
        global::Repository.Domain.Model.Selection CreateSelectionByType(string filter = null);
        
        [RESTMethodAttribute(Method=HTTPMethod.Put, URITemplate="/selection/{id}/executionresult/detail/synthetic?filter={filter}", BodyParameter="item", Public=true, ID="af317085-1ef3" +
            "-8de4-5704-958970f78d14")]
        void UpdateSelectionBySynthetic(global::Repository.Domain.Model.SyntheticRootEntity item, System.Guid id, string filter = null);
        
        /// <summary>
        /// This DELETE shares the /selection/{id}/executionresult/detail path with the condensed
        /// GET above; the two are told apart by verb.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Delete, URITemplate="/selection/{id}/executionresult/detail?filter={filter}", Public=true, ID="e597e443-817c-d7b1-5fa9-2fbed04e8426")]
        void DeleteBySelection(System.Guid id, string filter = null);
    }
}

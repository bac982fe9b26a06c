/*
 * Declares the full CRUD surface for execution result records under /executionresult: read by
 * Guid, condensed and full lists, count, single and bulk add, create and privilege previews,
 * update and delete. Route shapes, defaults and body names match the detail CRUD interface step
 * for step, with /executionresult in place of /executionresult/detail.
 */
namespace Repository.Core.Resource {
    using System;
    using System.Collections.Generic;
    using System.Security.Principal;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    
    
    public interface IExecutionResult_CrudResource {
        /// <summary>
        /// The ID breaks inside its last group. The halves are joined into one compile-time
        /// constant, so never edit one alone.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/executionresult/{id}?privileges={appendPrivileges}", Public=true, ID="77ed4228-ff63-b5f4-6acb-eec3" +
            "7a4f48da")]
        global::Repository.Domain.Model.ExecutionResult Get(System.Guid id, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/executionresult?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public=true, ID="6d9864f4-ab66-b3f2-7639-f" +
            "4dfd2181c47")]
        System.Collections.Generic.List<global::Repository.Domain.Model.ExecutionResult> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/executionresult/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public=true, ID="a1a2fb8b-0c58-3d2b-" +
            "adf3-ac6baa2f31dd")]
        System.Collections.Generic.List<global::Repository.Domain.Model.ExecutionResult> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/executionresult/count?filter={filter}", Public=true, ID="5acb7d42-8210-5496-9127-6355b" +
            "71bd298")]
        int GetCount(string filter = null);
        
        /// <summary>
        /// Add and AddMany both POST with appendPrivileges in the query. Add's body is item, and
        /// AddMany's is the list items.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/executionresult?privileges={appendPrivileges}", BodyParameter="item", Public=true, ID="d8250522-bdda-17f2-0cd4-9b6" +
            "4479fb7ea")]
        global::Repository.Domain.Model.ExecutionResult Add(global::Repository.Domain.Model.ExecutionResult item, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/executionresult/many?privileges={appendPrivileges}", BodyParameter="items", Public=true, ID="e18f5643-69c2-176a-e77" +
            "a-c92f926c1c17")]
        System.Collections.Generic.List<global::Repository.Domain.Model.ExecutionResult> AddMany(System.Collections.Generic.List<global::Repository.Domain.Model.ExecutionResult> items, bool appendPrivileges = false);
        
        /// <summary>
        /// This route takes no appendPrivileges and returns only a bool for the posted item.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/executionresult/previewcreateprivilege", BodyParameter="item", Public=true, ID="9fbab2e9-bff5-ba46-210f-cb355a5a1f9f")]
        bool PreviewCreatePrivilege(global::Repository.Domain.Model.ExecutionResult item);
        
        /// <summary>
        /// privilegesFilter is a long because its default, 4294967295, exceeds int.MaxValue.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/executionresult/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter="item", Public=true, ID="ed4a1c33-39f2" +
            "-86f3-c623-233655f65d67")]
        System.Collections.Generic.List<string> PreviewPrivileges(global::Repository.Domain.Model.ExecutionResult item, long privilegesFilter = 4294967295);
        
        /// <summary>
        /// Both the path id and the body item arrive here, and CanPartialUpdate is set on this PUT.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Put, URITemplate="/executionresult/{id}?privileges={appendPrivileges}", BodyParameter="item", CanPartialUpdate=true, Public=true, ID="042c7f7e" +
            "-6643-ae65-973c-dfaa205ee9d3")]
        global::Repository.Domain.Model.ExecutionResult Update(global::Repository.Domain.Model.ExecutionResult item, System.Guid id, bool appendPrivileges = false);
        
        /// <summary>
        /// Delete has no query keys and returns nothing.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Delete, URITemplate="/executionresult/{id}", Public=true, ID="319a38c0-88a1-285a-b80e-02489bdf6b8b")]
        void Delete(System.Guid id);
    }
}

/*
 * Declares create, read, update and delete routes for execution result details under
 * /executionresult/detail, along with a count, two privilege previews and a bulk add. Add posts
 * one item and AddMany posts a list under the body name items, each returning detail objects.
 * Update and Delete take the Guid from the path. The literal segments full, count, many,
 * previewcreateprivilege and previewprivileges sit where {id} would, and none of them is valid
 * Guid text.
 */
namespace Repository.Core.Resource {
    using System;
    using System.Collections.Generic;
    using System.Security.Principal;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    
    
    public interface IExecutionResultDetail_CrudResource {
        /// <summary>
        /// appendPrivileges defaults to false on every route here that takes it. The count, preview
        /// and delete routes are the ones that lack it.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/executionresult/detail/{id}?privileges={appendPrivileges}", Public=true, ID="4c56349f-d318-9eec" +
            "-aeef-257a4f1c9bfb")]
        global::Repository.Domain.Model.ExecutionResultDetail Get(System.Guid id, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/executionresult/detail?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public=true, ID="b945b3c7-9367-2a66-e" +
            "041-c286d83271d4")]
        System.Collections.Generic.List<global::Repository.Domain.Model.ExecutionResultDetail> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/executionresult/detail/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges" +
            "}", Public=true, ID="987e4e27-7d6e-b078-78cd-aaac26088e30")]
        System.Collections.Generic.List<global::Repository.Domain.Model.ExecutionResultDetail> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/executionresult/detail/count?filter={filter}", Public=true, ID="f0fc47bc-ac1f-effb-d0f" +
            "4-c387db1b0de4")]
        int GetCount(string filter = null);
        
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/executionresult/detail?privileges={appendPrivileges}", BodyParameter="item", Public=true, ID="23ab5de1-94e5-e72" +
            "b-63fb-eb8cb9d0f326")]
        global::Repository.Domain.Model.ExecutionResultDetail Add(global::Repository.Domain.Model.ExecutionResultDetail item, bool appendPrivileges = false);
        
        /// <summary>
        /// AddMany's body name is items, matching its List parameter. Renaming the parameter means
        /// changing BodyParameter too.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/executionresult/detail/many?privileges={appendPrivileges}", BodyParameter="items", Public=true, ID="b904c605-ff6b" +
            "-454e-153d-5a73efe21f62")]
        System.Collections.Generic.List<global::Repository.Domain.Model.ExecutionResultDetail> AddMany(System.Collections.Generic.List<global::Repository.Domain.Model.ExecutionResultDetail> items, bool appendPrivileges = false);
        
        /// <summary>
        /// This route returns a bool for one posted item, with no path id. PreviewPrivileges below
        /// returns a list of strings, filtered by a long that defaults to 4294967295.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/executionresult/detail/previewcreateprivilege", BodyParameter="item", Public=true, ID="b316f83b-58ad-0500-bd" +
            "6a-a45ca12552c3")]
        bool PreviewCreatePrivilege(global::Repository.Domain.Model.ExecutionResultDetail item);
        
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/executionresult/detail/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter="item", Public=true, ID="6efbdbe1-9d4c" +
            "-eeec-0d59-eb4d8d32c983")]
        System.Collections.Generic.List<string> PreviewPrivileges(global::Repository.Domain.Model.ExecutionResultDetail item, long privilegesFilter = 4294967295);
        
        /// <summary>
        /// CanPartialUpdate is set on this PUT. Delete below takes only the path id and returns
        /// nothing.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Put, URITemplate="/executionresult/detail/{id}?privileges={appendPrivileges}", BodyParameter="item", CanPartialUpdate=true, Public=true, ID="ce161eb7" +
            "-be33-08b0-fbcf-1d041979f6eb")]
        global::Repository.Domain.Model.ExecutionResultDetail Update(global::Repository.Domain.Model.ExecutionResultDetail item, System.Guid id, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Delete, URITemplate="/executionresult/detail/{id}", Public=true, ID="cd3acd7d-7735-bb01-60c1-6cf560ea43fc")]
        void Delete(System.Guid id);
    }
}

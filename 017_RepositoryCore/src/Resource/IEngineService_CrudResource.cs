/*
 * Declares the HTTP surface for engine service records as method signatures annotated with
 * RESTMethodAttribute. It covers fetching one record by Guid, listing in condensed or full form
 * with optional filter and ordering, counting, previewing privileges for a posted item, and
 * updating by id. Each attribute pairs a verb and URI template with a signature whose parameter
 * names match the template placeholders. The body parameter is named separately through
 * BodyParameter and appears in no template.
 */
namespace Repository.Core.Resource {
    using System;
    using System.Collections.Generic;
    using System.Security.Principal;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    
    
    public interface IEngineService_CrudResource {
        /// <summary>
        /// The ID is written as two literals joined by +. C# folds them into one compile-time
        /// constant, which an attribute argument must be, so both halves must be edited together.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/engineservice/{id}?privileges={appendPrivileges}", Public=true, ID="454badb9-e47f" +
            "-e77c-d1ea-4e0cbfb038cb")]
        global::Repository.Domain.Model.EngineService Get(System.Guid id, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/engineservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public=true, ID="c46f5275-30f2" +
            "-f463-2316-ca09d203fade")]
        System.Collections.Generic.List<global::Repository.Domain.Model.EngineService> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/engineservice/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public=true, ID="10c728e7-3f92" +
            "-f552-c7f8-47b6c7ec92f3")]
        System.Collections.Generic.List<global::Repository.Domain.Model.EngineService> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(Method=HTTPMethod.Get, URITemplate="/engineservice/count?filter={filter}", Public=true, ID="e253896e-7624-1d3c-17bb-56af20e21b7b")]
        int GetCount(string filter = null);
        
        /// <summary>
        /// The default privilegesFilter, 4294967295, is larger than int.MaxValue, which is why this
        /// parameter is a long rather than an int.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Post, URITemplate="/engineservice/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter="item", Public=true, ID="2e8d4ab1-5948" +
            "-de86-a6a9-29d880776619")]
        System.Collections.Generic.List<string> PreviewPrivileges(global::Repository.Domain.Model.EngineService item, long privilegesFilter = 4294967295);
        
        /// <summary>
        /// The id comes from the path segment and item from the body named by BodyParameter.
        /// CanPartialUpdate is set on this PUT.
        /// </summary>
        [RESTMethodAttribute(Method=HTTPMethod.Put, URITemplate="/engineservice/{id}?privileges={appendPrivileges}", BodyParameter="item", CanPartialUpdate=true, Public=true, ID="fa5e9a12" +
            "-1a39-8147-58b1-7fd894d9b0c7")]
        global::Repository.Domain.Model.EngineService Update(global::Repository.Domain.Model.EngineService item, System.Guid id, bool appendPrivileges = false);
    }
}

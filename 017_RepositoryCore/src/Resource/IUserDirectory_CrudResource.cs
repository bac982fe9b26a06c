using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Specialized Repository Resource API interface for "userdirectory_CrudREST".
    /// Only use this interface directly when you *really* care about the latency of your calls.
    /// Otherwise use "IUserDirectory_Broker".
    /// </summary>
    public interface IUserDirectory_CrudResource
    {

        /// <summary>
        /// Gets a UserDirectory by its id.
        /// </summary>
        /// <param name="id">The unique identifier of the entity to get</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>Entity by its id</returns>
        [RESTMethod(
           URITemplate = "/userdirectory/{id}?privileges={appendPrivileges}",
           Public = true,
           Method = HTTPMethod.GET,
           ID = "704da109-c95a-6b5f-a00c-31e26c429894")]
        UserDirectory Get(Guid id, bool appendPrivileges = false);
        
        /// <summary>
        /// Gets a list of UserDirectory.
        /// </summary>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="orderBy">Order-by expression used for query, one-field only (e.g. 'Id desc')</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>List of UserDirectory</returns>
        [RESTMethod(
            URITemplate = "/userdirectory?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "8bdbd249-2373-6765-b9fb-d93a2bbe3994")]
        List<UserDirectory> GetAllAsCondensed(string filter = null, string orderBy = null, 
                                bool appendPrivileges = false);
        
        /// <summary>
        /// Gets a list of UserDirectory.
        /// </summary>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="orderBy">Order-by expression used for query, one-field only (e.g. 'Id desc')</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>List of UserDirectory</returns>
        [RESTMethod(
           URITemplate = "/userdirectory/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
           Public = true,
           Method = HTTPMethod.GET,
           ID = "fa0d284f-3ed9-a851-4725-d6821fcdaabb")]
        List<UserDirectory> GetAll(string filter = null, string orderBy = null,
                                 bool appendPrivileges = false);
        
        /// <summary>
        /// Gets count of UserDirectory.
        /// </summary>
        /// <param name="filter">Filter expression used for query</param>
        /// <returns>Count of UserDirectory.</returns>
        [RESTMethod(
            URITemplate = "/userdirectory/count?filter={filter}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "79774511-2666-3360-4a78-d4844c8128fb")]
        int GetCount(string filter = null);

        /// <summary>
        /// Adds a new UserDirectory.
        /// </summary>
        /// <param name="item">UserDirectory item to add</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>Item added</returns>
        [RESTMethod(
            URITemplate = "/userdirectory?privileges={appendPrivileges}",
            BodyParameter = "item",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "616863eb-2e0c-811d-f9fe-f7a43db0c69a")]
        UserDirectory Add(UserDirectory item, bool appendPrivileges = false);
        
        /// <summary>
        /// Adds new UserDirectorys.
        /// </summary>
        /// <param name="items">UserDirectory items to add</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>Items added</returns>
        [RESTMethod(
           URITemplate = "/userdirectory/many?privileges={appendPrivileges}",
           BodyParameter = "items",
           Public = true,
           Method = HTTPMethod.POST,
           ID = "63216bb0-5880-558d-c239-b94e023da723")]
        List<UserDirectory> AddMany(List<UserDirectory> items, bool appendPrivileges = false);

        /// <summary>
        /// Gets effective create privilege for UserDirectory.
        /// </summary>
        /// <param name="item">UserDirectory to preview create privilege for.</param>
        /// <returns>True if the create privilege is granted, false otherwise.</returns>
        [RESTMethod(
            URITemplate = "/userdirectory/previewcreateprivilege",
            BodyParameter = "item",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "309c4f2a-00be-1272-2500-219e83430aae")]
        bool PreviewCreatePrivilege(UserDirectory item);
        
        /// <summary>
        /// Gets effective privileges for UserDirectory.
        /// </summary>
        /// <param name="item">UserDirectory to preview privileges for.</param>
        /// <param name="privilegesFilter">Filter the privileges to return. Can be any combination of: All: 4294967295, Read: 1, Update: 2, Delete: 4, Export: 524288, and Create: 1048576.</param>
        /// <returns>An array of privilege identifiers.</returns>
        [RESTMethod(
            URITemplate = "/userdirectory/previewprivileges?privilegesFilter={privilegesFilter}",
            BodyParameter = "item",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "f5bfc674-5b99-43e1-5931-2fbf143b397d")]
        List<string> PreviewPrivileges(UserDirectory item, long privilegesFilter = 4294967295);
        
        /// <summary>
        /// Updates a UserDirectory by its id.
        /// </summary>
        /// <param name="item">UserDirectory item to update</param>
        /// <param name="id">Id of the UserDirectory to update</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>Updated item</returns>
        [RESTMethod(
            URITemplate = "/userdirectory/{id}?privileges={appendPrivileges}",
            BodyParameter = "item",
            CanPartialUpdate = true,
            Public = true,
            Method = HTTPMethod.PUT,
            ID = "ccc6d73e-90f9-c665-6d76-28aa08d9e223")]
        UserDirectory Update(UserDirectory item, Guid id, bool appendPrivileges = false);
        
        /// <summary>
        /// Deletes a UserDirectory by its id.
        /// </summary>
        /// <param name="id">Id of the UserDirectory to delete</param>
        [RESTMethod(
            URITemplate = "/userdirectory/{id}",
            Public = true,
            Method = HTTPMethod.DELETE,
            ID = "f57f19cb-d4ef-7ec5-fb3b-5a12c12d331f")]
        void Delete(Guid id);
    } 
}

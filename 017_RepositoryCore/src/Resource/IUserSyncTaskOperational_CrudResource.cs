using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Specialized Repository Resource API interface for "usersynctaskoperational_CrudREST".
    /// Only use this interface directly when you *really* care about the latency of your calls.
    /// Otherwise use "IUserSyncTaskOperational_Broker".
    /// </summary>
    public interface IUserSyncTaskOperational_CrudResource
    {

        /// <summary>
        /// Get a UserSyncTaskOperational by its id.
        /// </summary>
        /// <param name="id">The unique identifier of the entity to get</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>Entity by its id</returns>
        [RESTMethod(
           URITemplate = "/usersynctaskoperational/{id}?privileges={appendPrivileges}",
           Public = true,
           Method = HTTPMethod.GET,
           ID = "d38829a6-b8a1-d640-9813-3f073af6f26c")]
        UserSyncTaskOperational Get(Guid id, bool appendPrivileges = false);
        
        /// <summary>
        /// Get a list of UserSyncTaskOperational.
        /// </summary>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="orderBy">Order-by expression used for query, one-field only (e.g. 'Id desc')</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>List of UserSyncTaskOperational</returns>
        [RESTMethod(
            URITemplate = "/usersynctaskoperational?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "9f03573e-31bd-2522-dcad-3b37a098a7b3")]
        List<UserSyncTaskOperational> GetAllAsCondensed(string filter = null, string orderBy = null, 
                                bool appendPrivileges = false);
        
        /// <summary>
        /// Get a list of UserSyncTaskOperational.
        /// </summary>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="orderBy">Order-by expression used for query, one-field only (e.g. 'Id desc')</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>List of UserSyncTaskOperational</returns>
        [RESTMethod(
           URITemplate = "/usersynctaskoperational/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
           Public = true,
           Method = HTTPMethod.GET,
           ID = "84929ccc-2ffc-c81d-5f7c-f54b852fc874")]
        List<UserSyncTaskOperational> GetAll(string filter = null, string orderBy = null,
                                 bool appendPrivileges = false);
        
        /// <summary>
        /// Get count UserSyncTaskOperational.
        /// </summary>
        /// <param name="filter">Filter expression used for query</param>
        /// <returns>Count of UserSyncTaskOperational.</returns>
        [RESTMethod(
            URITemplate = "/usersynctaskoperational/count?filter={filter}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "3b7432f3-f19d-2ec6-a502-6370e891a3d2")]
        int GetCount(string filter = null);

        /// <summary>
        /// Add a new UserSyncTaskOperational.
        /// </summary>
        /// <param name="item">UserSyncTaskOperational item to add</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>Item added</returns>
        [RESTMethod(
            URITemplate = "/usersynctaskoperational?privileges={appendPrivileges}",
            BodyParameter = "item",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "504e42d8-c32c-803e-f8e6-21c4d70e78e2")]
        UserSyncTaskOperational Add(UserSyncTaskOperational item, bool appendPrivileges = false);
        
        /// <summary>
        /// Add new UserSyncTaskOperational.
        /// </summary>
        /// <param name="items">UserSyncTaskOperational items to add</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>Items added</returns>
        [RESTMethod(
           URITemplate = "/usersynctaskoperational/many?privileges={appendPrivileges}",
           BodyParameter = "items",
           Public = true,
           Method = HTTPMethod.POST,
           ID = "547eb147-fb38-fd0a-fdc3-414f2f1a51e6")]
        List<UserSyncTaskOperational> AddMany(List<UserSyncTaskOperational> items, bool appendPrivileges = false);

        /// <summary>
        /// Get effective create privilege for UserSyncTaskOperational.
        /// </summary>
        /// <param name="item">UserSyncTaskOperational to preview create privilege for.</param>
        /// <returns>True if the create privilege is granted, false otherwise.</returns>
        [RESTMethod(
            URITemplate = "/usersynctaskoperational/previewcreateprivilege",
            BodyParameter = "item",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "bb5f88c3-dd77-f055-43d1-72aed0c882b4")]
        bool PreviewCreatePrivilege(UserSyncTaskOperational item);
        
        /// <summary>
        /// Get effective privileges for UserSyncTaskOperational.
        /// </summary>
        /// <param name="item">UserSyncTaskOperational to preview privileges for.</param>
        /// <param name="privilegesFilter">Filter the privileges to return. Can be any combination of: All: 4294967295, Read: 1, Update: 2, Delete: 4, Export: 524288, and Create: 1048576.</param>
        /// <returns>An array of privilege identifiers.</returns>
        [RESTMethod(
            URITemplate = "/usersynctaskoperational/previewprivileges?privilegesFilter={privilegesFilter}",
            BodyParameter = "item",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "d14116e7-ff5c-c5fe-9202-ce27cf08dd45")]
        List<string> PreviewPrivileges(UserSyncTaskOperational item, long privilegesFilter = 4294967295);
        
        /// <summary>
        /// Update a UserSyncTaskOperational by its id.
        /// </summary>
        /// <param name="item">UserSyncTaskOperational item to update</param>
        /// <param name="id">Id of the UserSyncTaskOperational to update</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>Updated item</returns>
        [RESTMethod(
            URITemplate = "/usersynctaskoperational/{id}?privileges={appendPrivileges}",
            BodyParameter = "item",
            CanPartialUpdate = true,
            Public = true,
            Method = HTTPMethod.PUT,
            ID = "8f5a059e-68c6-33b0-4690-c1260565fcd1")]
        UserSyncTaskOperational Update(UserSyncTaskOperational item, Guid id, bool appendPrivileges = false);
        
        /// <summary>
        /// Delete a UserSyncTaskOperational by its id.
        /// </summary>
        /// <param name="id">Id of the UserSyncTaskOperational to delete</param>
        [RESTMethod(
            URITemplate = "/usersynctaskoperational/{id}",
            Public = true,
            Method = HTTPMethod.DELETE,
            ID = "310a5d9b-d9bb-a310-d629-e6eae559eb6a")]
        void Delete(Guid id);
    } 
}

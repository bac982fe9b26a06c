using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Exceptions;
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Specialized Repository Resource API interface for "tempcontent_CrudREST".
    /// Only use this interface directly when you *really* care about the latency of your calls.
    /// Otherwise use "ITempContent_Broker".
    /// </summary>
    public interface ITempContent_CrudResource
    {

        /// <summary>
        /// Get a TempContent by its id.
        /// </summary>
        /// <param name="id">The unique identifier of the entity to get</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>Entity by its id</returns>
        [RESTMethod(
           URITemplate = "/tempcontent/{id}?privileges={appendPrivileges}",
           Public = true,
           Method = HTTPMethod.GET,
           ID = "6139a3d0-5b7f-60e3-c919-24fbf23a66dc")]
        TempContent Get(Guid id, bool appendPrivileges = false);
        
        /// <summary>
        /// Get a list of TempContent.
        /// </summary>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="orderBy">Order-by expression used for query, one-field only (e.g. 'Id desc')</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>List of TempContent</returns>
        [RESTMethod(
            URITemplate = "/tempcontent?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "530482d8-fe06-d060-bbce-d506f55be00c")]
        List<TempContent> GetAllAsCondensed(string filter = null, string orderBy = null, 
                                bool appendPrivileges = false);
        
        /// <summary>
        /// Get a list of TempContent.
        /// </summary>
        /// <param name="filter">Filter expression used for query</param>
        /// <param name="orderBy">Order-by expression used for query, one-field only (e.g. 'Id desc')</param>
        /// <param name="appendPrivileges">Fill in privilege information on each entry</param>
        /// <returns>List of TempContent</returns>
        [RESTMethod(
           URITemplate = "/tempcontent/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}",
           Public = true,
           Method = HTTPMethod.GET,
           ID = "25999f1a-b2dd-b302-936b-c995dc4db5ec")]
        List<TempContent> GetAll(string filter = null, string orderBy = null,
                                 bool appendPrivileges = false);
        
        /// <summary>
        /// Get count TempContent.
        /// </summary>
        /// <param name="filter">Filter expression used for query</param>
        /// <returns>Count of TempContent.</returns>
        [RESTMethod(
            URITemplate = "/tempcontent/count?filter={filter}",
            Public = true,
            Method = HTTPMethod.GET,
            ID = "27c78bb1-4e4f-5c9d-b5e9-be8488c5981a")]
        int GetCount(string filter = null);
        
        /// <summary>
        /// Get the effective privileges for TempContent.
        /// </summary>
        /// <param name="item">TempContent to get effective privileges for</param>
        /// <param name="privilegesFilter">Filter the privileges to return. Can be combination of: All: 4294967295, Operate: 536870912, Replace: 67108864, and Change Ownership: 33554432.</param>
        /// <returns>An array of privilege identifiers.</returns>
        [RESTMethod(
            URITemplate = "/tempcontent/previewprivileges?privilegesFilter={privilegesFilter}",
            BodyParameter = "item",
            Public = true,
            Method = HTTPMethod.POST,
            ID = "ede9e9f0-c587-ec1d-d62f-20ecf93d747e")]
        List<string> PreviewPrivileges(TempContent item, long privilegesFilter = 4294967295);
    }
}

/*
 * Declares the REST routes for RepositoryService records, limited to read, list, count, privilege
 * preview and update. The list routes split into GetAllAsCondensed on the bare path and GetAll on
 * /full, with the same filter, orderby and privileges values. Placeholders in braces match
 * parameter names, and the extra "item" argument names the value sent beside the route.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface IRepositoryService_CrudResource
    {
        #region Resources
        
        [RESTMethodAttribute(HTTPMethod.GET, "/repositoryservice/{id}?privileges={appendPrivileges}", Public = true, ID = "b0245155-bc91-3a70-cf4b-85a6f7e6136e")]
        RepositoryService Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// The GET on this path differs from GetDefault in the default-resource interface only by
        /// its query keys.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.GET, "/repositoryservice?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "f5c04974-b81d-b74c-1dbb-2c04602f2725")]
        List<RepositoryService> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);
        
        [RESTMethodAttribute(HTTPMethod.GET, "/repositoryservice/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "17c4291f-7919-65b5-c3ce-eb013abdf9e7")]
        List<RepositoryService> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        [RESTMethodAttribute(HTTPMethod.GET, "/repositoryservice/count?filter={filter}", Public = true, ID = "08fbec0b-4e08-36b8-e226-e587f183b0c6")]
        int GetCount(string filter = null);

        /// <summary>
        /// The long default of 4294967295 (uint.MaxValue) has all 32 low bits set.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.POST, "/repositoryservice/previewprivileges?privilegesFilter={privilegesFilter}", "item", Public = true, ID = "6caef6f1-c5d6-f5fd-504e-3ec6d12fdbb3")]
        List<string> PreviewPrivileges(RepositoryService item, long privilegesFilter = uint.MaxValue);

        /// <summary>
        /// The item comes before the path id, and CanPartialUpdate is set on this PUT.
        /// </summary>
        [RESTMethodAttribute(HTTPMethod.PUT, "/repositoryservice/{id}?privileges={appendPrivileges}", "item", CanPartialUpdate = true, Public = true, ID = "0acd0981-13d7-3f8d-628b-125710787d96")]
        RepositoryService Update(RepositoryService item, Guid id, bool appendPrivileges = false);
        #endregion
    }
}

using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Interface for resource operations in Repository.
    /// </summary>
    public interface ILicenseUserAccessType_CrudResource
    {
        /// <summary>
        /// Get one item by id.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccesstype/{id}?privileges={appendPrivileges}", Public = true, ID = "a3ae1ffb-2962-9036-9853-32127f35220e")]
        LicenseUserAccessType Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Get all items, selection has no effect.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccesstype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "0f0b2933-1141-d553-f081-8c4bb96ad59c")]
        List<LicenseUserAccessType> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items, selection has no effect.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccesstype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "d7492c96-676e-0c85-7e56-fcc856334294")]
        List<LicenseUserAccessType> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count of all items, selection has no effect.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = @"/license/useraccesstype/count?filter={filter}", Public = true, ID = "203d625e-6b49-b5c5-29cc-d6efe4635462")]
        int GetCount(string filter = null);

        /// <summary>
        /// Creates new item.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccesstype?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "fa9dffc4-885d-36a4-b628-46a937fa9884")]
        LicenseUserAccessType Add(LicenseUserAccessType item, bool appendPrivileges = false);

        /// <summary>
        /// Adds many items during entity import.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccesstype/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "40681da8-23b8-526c-d9a4-c2ca3507d422")]
        List<LicenseUserAccessType> AddMany(List<LicenseUserAccessType> items, bool appendPrivileges = false);

        /// <summary>
        /// Checks if content for specified request would give us privileges for creating it.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccesstype/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "394e1bcc-dd0d-95fc-2290-f71b9f014f5f")]
        bool PreviewCreatePrivilege(LicenseUserAccessType item);

        /// <summary>
        /// Returns collection of privilege names assessed for specified request content for current security context.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="privilegesFilter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccesstype/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "b3ccd544-2a11-477a-4f2a-9456a75129a4")]
        List<string> PreviewPrivileges(LicenseUserAccessType item, long privilegesFilter = uint.MaxValue);

        /// <summary>
        /// Update entire item by its id.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="id"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Patch, URITemplate = "/license/useraccesstype/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "217c6ef5-46ea-5ea9-512c-468624e1129f")]
        LicenseUserAccessType Update(LicenseUserAccessType item, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Delete item by its id.
        /// </summary>
        /// <param name="id"></param>
        [RESTMethod(Method = HTTPMethod.Delete, URITemplate = "/license/useraccesstype/{id}", Public = true, ID = "cfacb74c-7065-1b8d-4765-d7dce49dc55f")]
        void Delete(Guid id);
    }
}

using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Item-level REST contract for license user access groups. Every route sits under
    /// /license/useraccessgroup, and each endpoint keeps a fixed ID. Update is bound to PATCH with
    /// CanPartialUpdate set, so the request body may carry only some fields. PreviewPrivileges
    /// takes a long filter whose default is uint.MaxValue, which means all 32 low bits are set and
    /// the high 32 bits are clear. The condensed and full list endpoints are separated only by the
    /// /full path segment. Because the plain list route and the default route share the same path
    /// and differ only in query names, routing must tell them apart by query parameters. Get and
    /// Delete take the id from the path as a Guid.
    /// </summary>
    public interface ILicenseUserAccessGroup_CrudResource
    {
        /// <summary>
        /// Get one item by id.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccessgroup/{id}?privileges={appendPrivileges}", Public = true, ID = "3b448c12-67ec-ccd9-bb82-f05fb6b9360c")]
        LicenseUserAccessGroup Get(Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Get all items, selection has no effect.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccessgroup?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "aace94d1-6da3-9ba6-2797-fc50808cf960")]
        List<LicenseUserAccessGroup> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get all items, selection has no effect.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="orderBy"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = "/license/useraccessgroup/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "cfda13c0-bb81-eb13-b1b4-46a1ab3664f3")]
        List<LicenseUserAccessGroup> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Get count of all items, selection has no effect.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Get, URITemplate = @"/license/useraccessgroup/count?filter={filter}", Public = true, ID = "465ed322-8fcd-25b9-bf9e-92ab3a712e2a")]
        int GetCount(string filter = null);

        /// <summary>
        /// Creates new item.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccessgroup?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "53f1e5ad-f687-8b4d-b8ca-60fff6adf17d")]
        LicenseUserAccessGroup Add(LicenseUserAccessGroup item, bool appendPrivileges = false);

        /// <summary>
        /// Adds many items during entity import.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccessgroup/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "2db94b45-be4d-a9ba-cc70-1b9eb3b25972")]
        List<LicenseUserAccessGroup> AddMany(List<LicenseUserAccessGroup> items, bool appendPrivileges = false);

        /// <summary>
        /// Checks if content for specified request would give us privileges for creating it.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccessgroup/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "71d90e01-cbdc-6ed1-70c4-f5511271513f")]
        bool PreviewCreatePrivilege(LicenseUserAccessGroup item);

        /// <summary>
        /// Returns collection of privilege names assessed for specified request content for current security context.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="privilegesFilter"></param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Post, URITemplate = "/license/useraccessgroup/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "5894907f-25e5-1b1e-ea2a-d427155bd460")]
        List<string> PreviewPrivileges(LicenseUserAccessGroup item, long privilegesFilter = uint.MaxValue);

        /// <summary>
        /// Update entire item by its id.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="id"></param>
        /// <param name="appendPrivileges">Append available privileges for each item.</param>
        /// <returns></returns>
        [RESTMethod(Method = HTTPMethod.Patch, URITemplate = "/license/useraccessgroup/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "37f6176d-fc4c-d512-1171-7a396e5627a3")]
        LicenseUserAccessGroup Update(LicenseUserAccessGroup item, Guid id, bool appendPrivileges = false);

        /// <summary>
        /// Delete item by its id.
        /// </summary>
        /// <param name="id"></param>
        [RESTMethod(Method = HTTPMethod.Delete, URITemplate = "/license/useraccessgroup/{id}", Public = true, ID = "64833b46-6d96-488c-f139-5dedb19932f4")]
        void Delete(Guid id);
    }
}

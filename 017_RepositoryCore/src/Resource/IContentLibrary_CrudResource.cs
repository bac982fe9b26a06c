/*
 * Declares the create, read, update and delete REST surface for ContentLibrary, pairing each
 * method through RESTMethod with an HTTP verb and a URI template whose placeholders carry the
 * method's parameter names. Lookups are by Guid, as a condensed or full list under optional filter
 * and orderBy strings, or as a count. Add, AddMany, both preview methods and Update take their
 * entity from the body named by BodyParameter. Where appendPrivileges appears, it defaults to
 * false.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
    public interface IContentLibrary_CrudResource
    {
        /// <summary>
        /// The {id} path segment supplies the Guid, and the privileges query value fills
        /// appendPrivileges.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/contentlibrary/{id}?privileges={appendPrivileges}", Public = true, ID = "ec230e8d-e862-0751-3949-1871b4b5e76c")]
        ContentLibrary Get(Guid id, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/contentlibrary?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "94e66ec7-a335-70e7-c194-f31eb50f414b")]
        List<ContentLibrary> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Same query parameters as GetAllAsCondensed, reached through the added /full segment.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/contentlibrary/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID = "f8fa0d07-93d7-2960-46d8-4f37aa015d16")]
        List<ContentLibrary> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

        /// <summary>
        /// Count accepts only a filter; there is no ordering or privileges option.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/contentlibrary/count?filter={filter}", Public = true, ID = "cff71208-fea6-0e39-0d26-e5c2fb996810")]
        int GetCount(string filter = null);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/contentlibrary?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID = "939d2d2c-c5a0-ed6f-da5c-dfbf5b64f66f")]
        ContentLibrary Add(ContentLibrary item, bool appendPrivileges = false);

        /// <summary>
        /// The request body fills the items list instead of a single item.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/contentlibrary/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID = "f126de70-fde3-9810-678f-bd7002d7896e")]
        List<ContentLibrary> AddMany(List<ContentLibrary> items, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/contentlibrary/previewcreateprivilege", BodyParameter = "item", Public = true, ID = "a786f0c4-290b-91ef-8790-0b308a7a4dc2")]
        bool PreviewCreatePrivilege(ContentLibrary item);

        /// <summary>
        /// The default 4294967295 equals 2^32 - 1, beyond int.MaxValue, hence the long type.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/contentlibrary/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID = "fc5802a1-5562-def2-f1ea-a7a74c4281ec")]
        List<string> PreviewPrivileges(ContentLibrary item, long privilegesFilter = 4294967295L);

        /// <summary>
        /// Combines the Guid from the path with the item from the body; only this method sets
        /// CanPartialUpdate.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.PUT, URITemplate = "/contentlibrary/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID = "9f55efb3-442f-7005-2725-39500766ef5a")]
        ContentLibrary Update(ContentLibrary item, Guid id, bool appendPrivileges = false);

        [RESTMethod(Method = HTTPMethod.DELETE, URITemplate = "/contentlibrary/{id}", Public = true, ID = "7aea7633-2a3f-8ee6-b3ec-876ee52dcabc")]
        void Delete(Guid id);
    }
}
